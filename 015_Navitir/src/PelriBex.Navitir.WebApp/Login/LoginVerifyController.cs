/*
 * Handles the web login POST by passing the posted name and password to the login service. It
 * returns the service's failure message, or the issued token string as the result data.
 */
using PelriBex.Navitir.WebApp.Model;
using PelriBex.Navitir.WebApp.Result;
using NORVAVAN.PdmIR.Application.Login;
using NORVAVAN.PdmIR.Application.Login.Command;

namespace PelriBex.Navitir.WebApp.Login
{
    public class LoginVerifyController : System.Web.Http.ApiController
    {
        [System.Web.Http.Route("web/login")]
        [System.Web.Http.HttpPost]
        public ApiResult<string> Login(UserLoginModel userLoginModel)
        {
            ApiResult<string> result = new ApiResult<string>();
            // A null model means no body could be bound, so the service is never called and the
            // Login_Request_Null code is returned instead.
            if (userLoginModel == null)
            {
                result.IsFailed(ApiCode.Login_Request_Null);
                return result;
            }
            var serviceResult = LoginWebAppService.Instance().Login(new LoginCommand(userLoginModel.Name, userLoginModel.Password));
            if (!serviceResult.IsSuccess)
            {
                result.IsFailed(serviceResult.Message);
                return result;
            }
            string token = serviceResult.Data;
            result.IsSuccess(token);
            return result;
        }
    }
}
