/*
 * Resolves a key string back into a resource and returns its file path wrapped in a service
 * result. It fails with a localized message when no value is found.
 */
using NORVAVAN.PdmIR.Application.Resource.DTO;
using NORVAVAN.PdmIR.Domain.Resource.Entity;
using NORVAVAN.PdmIR.Domain.Resource.Service;
using PelriBex.LanguageUtils;

namespace NORVAVAN.PdmIR.Application.Resource.Service
{
    /// <summary>
    /// 查询资源值服务
    /// </summary>
    public class QueryResourceValueService
    {
        /// <summary>
        /// 获取资源值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public AppServiceResult<ResourceValueDTO> GetResourceValue(string key)
        {
            var getService = new GetResourceService();
            // The string is first parsed into a key model, which GetValue then looks up.
            var resourceKey = getService.GenerateKeyModel(key);
            var resourceValue = getService.GetValue(resourceKey);

            // A null value becomes a Failed result carrying the ResDirDataNotFound text, so
            // callers never receive a null path.
            if (resourceValue == null)
            {
                return AppServiceResult<ResourceValueDTO>.Failed(LanguageUtil.GetLanguageStr("ResDirDataNotFound"));
            }

            return AppServiceResult<ResourceValueDTO>.Successed(new ResourceValueDTO() { FilePath = resourceValue.FilePath });
        }

    }
}
