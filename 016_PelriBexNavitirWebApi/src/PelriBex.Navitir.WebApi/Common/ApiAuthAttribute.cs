/*
 * Web API authorization filter that reads a "token" header, validates it as a JWT through
 * JwtEncoderUtil, and checks that the token's appKey belongs to a known API client. A failed check
 * does not throw or return 401. Instead it sets an HTTP 200 response whose ApiResult body carries
 * the ApiCode, and that preset response stops the action from running. Requests without a token
 * pass only when the action carries AllowAnonymous.
 */
using PelriBex.Navitir.WebApi.Result;
using PelriBex.Navitir.WebApi.Utils;
using NORVAVAN.PdmIR.Application.WebApi.Service;
using System;
using System.Linq;

namespace PelriBex.Navitir.WebApi.Common
{
    using Web = System.Web.Http;

    public class ApiAuthAttribute : Web.AuthorizeAttribute
    {
        /// <summary>
        /// Maps Decode's message text to an ApiCode, so the literals here must match
        /// JwtEncoderUtil's exactly. The "token签名无效" text matches neither named case and becomes
        /// Token_Not_Match.
        /// </summary>
        private bool AuthToken(string token, out int code)
        {
            var jwt = JwtEncoderUtil.Decode(token, out string message);
            if (!string.IsNullOrEmpty(message))
            {
                if (message == "token已经过期，请重新登陆")
                {
                    code = ApiCode.Token_Time_Out;
                    return false;
                }
                else if (message == "解密异常,请输入合法的Jwt字符")
                {
                    code = ApiCode.Token_Format_Wrong;
                    return false;
                }
                else
                {
                    code = ApiCode.Token_Not_Match;
                    return false;
                }
            }
            else
            {
                // An empty message means Decode returned the payload, which must contain appKey;
                // the client lookup uses that value as text.
                var exist = QueryAPIClientService.GetInstance().IsAPIClientExist(jwt["appKey"].ToString());
                if (!exist)
                {
                    code = ApiCode.Token_Not_Match;
                    return false;
                }
                code = ApiCode.Success;
                return true;
            }
        }

        public override void OnAuthorization(System.Web.Http.Controllers.HttpActionContext actionContext)
        {
            // The header name is matched case-insensitively, and only its first value is used.
            var tokenKeyPair = actionContext.Request.Headers.FirstOrDefault(a => a.Key.Equals("token", StringComparison.InvariantCultureIgnoreCase));
            var tokenOriginal = tokenKeyPair.Value?.FirstOrDefault();
            var model = new Result.ApiResult();
            if (!string.IsNullOrEmpty(tokenOriginal))
            {
                var check = AuthToken(tokenOriginal, out int code);
                if (check)
                {
                    // On success no response is set, so the request goes on to the action.
                    base.IsAuthorized(actionContext);
                }
                else
                {
                    model.IsFailed(code);
                    actionContext.Response = new System.Net.Http.HttpResponseMessage();
                    actionContext.Response.StatusCode = System.Net.HttpStatusCode.OK;
                    actionContext.Response.Content = new System.Net.Http.ObjectContent<Result.ApiResult>(model, new System.Net.Http.Formatting.JsonMediaTypeFormatter());
                }
            }
            else
            {
                // Without a token, only actions marked AllowAnonymous are let through; all others
                // get Token_Not_Exist.
                var isAllowed = actionContext.ActionDescriptor.GetCustomAttributes<Web.AllowAnonymousAttribute>().OfType<Web.AllowAnonymousAttribute>().Any(a => a != null);
                if (isAllowed)
                {
                    base.OnAuthorization(actionContext);
                }
                else
                {
                    model.IsFailed(ApiCode.Token_Not_Exist);
                    actionContext.Response = new System.Net.Http.HttpResponseMessage();
                    actionContext.Response.StatusCode = System.Net.HttpStatusCode.OK;
                    actionContext.Response.Content = new System.Net.Http.ObjectContent<Result.ApiResult>(model, new System.Net.Http.Formatting.JsonMediaTypeFormatter());
                }
            }
        }
    }
}
