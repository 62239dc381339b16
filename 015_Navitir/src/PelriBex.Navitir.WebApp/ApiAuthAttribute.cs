/*
 * Guards Web API actions by reading a header named token, matched case-insensitively, and decoding
 * it with TokenGenerater. A decoded token that has not expired lets the request go on with no
 * response set. A missing token passes only for actions marked AllowAnonymous. Every other case
 * stops the action by setting actionContext.Response to a JSON ApiResult that carries the failure
 * code.
 */
using PelriBex.Navitir.Common;
using PelriBex.Navitir.WebApp.Result;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Web.Http;
using System.Web.Http.Controllers;

namespace PelriBex.Navitir.WebApp
{
    public class ApiAuthAttribute : System.Web.Http.AuthorizeAttribute
    {
        public override void OnAuthorization(HttpActionContext actionContext)
        {
            //Client传入Haader权限值
            var tokenHaderValue = actionContext.Request.Headers.FirstOrDefault(a => a.Key.Equals("token", System.StringComparison.InvariantCultureIgnoreCase)).Value?.FirstOrDefault();

            ApiResult apiResult = new ApiResult();
            if (!string.IsNullOrEmpty(tokenHaderValue))
            {
                //利用签名解密token
                TokenModel model = new TokenGenerater().Decode(tokenHaderValue);

                if (model != null && !model.IsExpired())
                {
                    base.IsAuthorized(actionContext);
                }
                else
                {
                    // A null model means the header value could not be decoded into a token; since
                    // this branch also excludes a valid, unexpired model, the only other case left
                    // is expiry.
                    if (model == null)
                    {
                        apiResult.IsFailed(ApiCode.Login_Token_Invalid);
                    }
                    else if (model.IsExpired())
                    {
                        apiResult.IsFailed(ApiCode.Login_Token_Expire);
                    }

                    actionContext.Response = new HttpResponseMessage();
                    // An undecodable or expired token is answered with status 200, so clients must
                    // read the ApiResult code; a missing token on a protected action gets 401
                    // below instead.
                    actionContext.Response.StatusCode = HttpStatusCode.OK;
                    actionContext.Response.Content = new ObjectContent<ApiResult>(apiResult, new JsonMediaTypeFormatter());
                }
            }
            else
            {
                //检查是否匿名访问属性
                if (actionContext.ActionDescriptor.GetCustomAttributes<AllowAnonymousAttribute>().OfType<AllowAnonymousAttribute>().Any(a => a != null))
                {
                    base.OnAuthorization(actionContext);
                }
                else
                {
                    //未授权
                    apiResult.IsFailed(ApiCode.Login_Token_Invalid);
                    actionContext.Response = new HttpResponseMessage();
                    actionContext.Response.StatusCode = HttpStatusCode.Unauthorized;
                    actionContext.Response.Content = new ObjectContent<ApiResult>(apiResult, new JsonMediaTypeFormatter());
                }
            }
        }
    }
}
