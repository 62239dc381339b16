/*
 * Reports the system's configured display language to the client as a culture code, mapping the
 * setting read from SystemSettings onto "zh-CN" or "en-US".
 */
using NORVAVAN.PdmIR.Application.Settings;
using NORVAVAN.PdmIR.Application.Settings.ValObject;
using PelriBex.Navitir.WebApi.Result;
using System.Web.Http;

namespace PelriBex.Navitir.WebApi.Resource
{
    /// <summary>
    /// 语言控制器
    /// </summary>
    public class ResourceController : ApiController
    {
        /// <summary>
        /// 获取语言类型
        /// </summary>
        [HttpGet, Route("api/resource/lang")]
        public ApiResult<string> GetLang()
        {
            ApiResult<string> result = new ApiResult<string>();
            SystemLanguageType type =  new SystemSettings().GetSystemLanguageType();
            // Only the Chinese and English values are mapped; any other language type leaves Data
            // unset (null) while the result is still marked successful.
            if(type == SystemLanguageType.Chinese)
            {
                result.Data = "zh-CN";
            }else if(type == SystemLanguageType.English)
            {
                result.Data = "en-US";
            }
            result.IsSuccess();
            return result;
        }
    }
}
