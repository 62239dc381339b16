/*
 * Ends a web-app login session by removing the caller's token from the shared login-user store and
 * returning a success result. Callers reach the service through one lazily created instance.
 */
using NORVAVAN.PdmIR.Domain;
using System.Collections.Generic;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.User.Repository;
using NORVAVAN.PdmIR.Domain.User;
using NORVAVAN.PdmIR.Application.User.DTO;
using NORVAVAN.PdmIR.Application.User.Assembler;
using NORVAVAN.PdmIR.Application.Login.Command;

namespace NORVAVAN.PdmIR.Application.Login
{
    public class LogoutWebAppService
    {
        private static LogoutWebAppService instance;

        /// <summary>
        /// Creates the instance on the first call and hands back that same object on every later
        /// call.
        /// </summary>
        public static LogoutWebAppService Instance()
        {
            if (instance == null)
            {
                instance = new LogoutWebAppService();
            }
            return instance;
        }

        public AppServiceResult LogoutWebApp(LoginToken token)
        {
            // Nothing returned by Remove is inspected, so success is reported whenever the call
            // returns without throwing.
            LoginUserManager.Remove(token.Token);
            return AppServiceResult.Successed();
        }
    }
}
