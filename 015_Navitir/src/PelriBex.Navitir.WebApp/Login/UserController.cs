/*
 * Returns profile data for the user who owns the request's "token" header. The token is looked up
 * in the login cache, the cached user code loads the user record, and the login service adds cloud
 * account details if it finds any. A missing cache entry and a missing user record both fail with
 * the same Login_UserName_NotExist code.
 */
using PelriBex.Navitir.WebApp.Login.ViewModel;
using PelriBex.Navitir.WebApp.Result;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Login;
using NORVAVAN.PdmIR.Application.User.DTO;
using NORVAVAN.PdmIR.Application.WebApp.DTO;
using System.Net.Http;
using System.Web.Http;

namespace PelriBex.Navitir.WebApp.Login
{
    [ApiAuth]
    public class UserController : ApiController
    {
        [Route("web/loginuserinfo")]
        [HttpPost]
        public ApiResult<ResponseUserLoginModel> Query()
        {
            ApiResult<ResponseUserLoginModel> result = new ApiResult<ResponseUserLoginModel>();
            HeaderParser headerParser = new HeaderParser(Request.GetOwinContext().Environment);
            string token = headerParser.GetValueFromHeader("token");
            UserCacheModel cache = LoginUserManager.Get(token);
            if(cache == null)
            {
                result.IsFailed(ApiCode.Login_UserName_NotExist);
                return result;
            }
            UserDTO dto = QueryWebAppService.Instance().GetLoginWebAppUser(cache.UserCode);
            if (dto == null)
            {
                result.IsFailed(ApiCode.Login_UserName_NotExist);
                return result;
            }
            // The cloud record can be null, in which case Domain and ExpireDate stay null and the
            // request still succeeds.
            CloudUserDTO cloudDTO = LoginService.Instance().GetCloudUser(dto);
            // SuperAdmin is true only for the Admin user type; every other type maps to false.
            ResponseUserLoginModel model = new ResponseUserLoginModel()
            {
                UserCode = dto.Code,
                Name = dto.Name,
                SuperAdmin = dto.Type == NORVAVAN.PdmIR.Application.User.DTO.UserType.Admin,
                Domain = cloudDTO?.Domain,
                ExpireDate = cloudDTO?.ExpireDate
            };
            #region 调整权限字段
            result.IsSuccess(model);
            #endregion
            return result;
        }
    }
}
