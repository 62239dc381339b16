/*
 * Checks a user's name and password and returns a session token. Login sends the credentials
 * through UserLogin.LoginApp with IsEncryption set. On success, it returns the token
 * LoginUserManager already holds for that name, or else builds a new token, registers it and
 * returns it. On failure, it returns the login result's message.
 */
using System;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.User.Entity;
using NORVAVAN.PdmIR.Domain;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Login.Command;
using PelriBex.Navitir.Common;
using System.Security.Cryptography;
using PelriBex.Utils;

namespace NORVAVAN.PdmIR.Application.Login
{
    public class LoginWebAppService
    {
        /// <summary>
        /// Created on the first call to Instance() and returned by every later call.
        /// </summary>
        private static LoginWebAppService instance;

        public static LoginWebAppService Instance()
        {
            if (instance == null)
            {
                instance = new LoginWebAppService();
            }
            return instance;
        }

        public AppServiceResult<string> Login(LoginCommand command)
        {
            UserLogin userLogin = new UserLogin
            {
                LocalUser = new LocalUser
                {
                    UserCode = command.UserName,
                    Password = command.Password,
                    IsEncryption = true
                }
            };

            Result result = userLogin.LoginApp();

            //根据用户名校验是否已经登录
            NORVAVAN.PdmIR.Application.WebApp.DTO.UserCacheModel user= LoginUserManager.Get(command.UserName);
            // A cached token is returned only after LoginApp succeeds, so a cached entry never
            // skips the credential check.
            if (result.IsSuccess && user != null)
            {
                return AppServiceResult<string>.Successed(user.Token);
            }

            if (result.IsSuccess)
            {
                // The token holds the user name under "Name". Registering it makes the next
                // successful login by that name return this same token.
                TokenModel model = TokenModel.Create();
                model.Add("Name", command.UserName);
                String token = new TokenGenerater().Encode(model);

                LoginUserManager.Add(token, command.UserName);
                return AppServiceResult<string>.Successed(token);
            }
            else
            {
                return AppServiceResult<string>.Failed(result.Message);
            }
        }
    }
}
