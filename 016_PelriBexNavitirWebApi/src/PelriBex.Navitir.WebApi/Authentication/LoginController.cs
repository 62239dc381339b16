/*
 * Issues a token on login: VerifyLoginService checks the posted credentials, any nonzero code it
 * returns goes back as a failure, and only on zero is a JWT built that carries the appKey.
 */
using PelriBex.Navitir.WebApi.Authentication.Model;
using PelriBex.Navitir.WebApi.Result;
using PelriBex.Navitir.WebApi.Utils;
using System.Collections.Generic;
using System.Web.Http;

namespace PelriBex.Navitir.WebApi.Authentication
{
    public class LoginController : ApiController
    {
        public ApiResult<string> Post([FromBody]LoginRequestModel obj)
        {
            ApiResult<string> message = new ApiResult<string>();

            VerifyLoginService verifyModel = new VerifyLoginService();
            int clientState = verifyModel.VerifyLogin(obj);
            // Zero is the only success code, and every other value is passed back to the caller
            // unchanged.
            if (clientState != 0)
            {
                message.IsFailed(clientState);
                return message;
            }

            string jsonWebToken = JwtEncoderUtil.Encoder(new Dictionary<string, object> { { "appKey", obj.AppKey } }, null);

            message.IsSuccess(jsonWebToken);
            return message;
        }
    }
}
