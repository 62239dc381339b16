/*
 * Handles the web logout POST by reading the "token" request header from the OWIN environment and
 * passing it to the logout service as a LoginToken. It returns the service's failure message or an
 * empty success result.
 */
using PelriBex.Navitir.WebApp.Model;
using PelriBex.Navitir.WebApp.Result;
using NORVAVAN.PdmIR.Application.Login;
using NORVAVAN.PdmIR.Application.Login.Command;
using System.Net.Http;
using System.Web.Http;

namespace PelriBex.Navitir.WebApp.Login
{
    [ApiAuth]
    public class LogoutController : ApiController
    {
        [Route("web/logout")]
        [HttpPost]
        public ApiResult Logout()
        {
            ApiResult result = new ApiResult();
            HeaderParser headerParser = new HeaderParser(Request.GetOwinContext().Environment);
            // The user-info endpoint reads this same header name.
            string token = headerParser.GetValueFromHeader("token");
            var serviceResult = LogoutWebAppService.Instance().LogoutWebApp(new LoginToken(token));
            if (!serviceResult.IsSuccess)
            {
                result.IsFailed(serviceResult.Message);
                return result;
            }
            result.IsSuccess();
            return result;
        }
    }
}
