/*
 * Reads the system language setting and returns it as a locale tag in an ApiResult: Chinese
 * becomes zh-CN and English becomes en-US.
 */
using System.Web.Http;
using PelriBex.Navitir.WebApp.Result;
using NORVAVAN.PdmIR.Application.Settings;
using NORVAVAN.PdmIR.Application.Settings.ValObject;

namespace PelriBex.Navitir.WebApp.Resource
{
    /// <summary>
    /// 语系来源匹配
    /// </summary>
    public class QueryResourceController : ApiController
    {
        /// <summary>
        /// Gets the lang.
        /// </summary>
        /// <returns>The lang.</returns>
        [Route("web/resource/lang")]
        [HttpPost]
        public ApiResult<string> GetLang()
        {
            var result = new ApiResult<string>();

            var language = new SystemSettings().GetSystemLanguageType();
            // Any other language value leaves Data null, but the result is still marked as a
            // success below.
            if (language == SystemLanguageType.Chinese)
            {
                result.Data = "zh-CN";
            }
            else if (language == SystemLanguageType.English)
            {
                result.Data = "en-US";
            }

            result.IsSuccess();
            return result;
        }
    }

}
