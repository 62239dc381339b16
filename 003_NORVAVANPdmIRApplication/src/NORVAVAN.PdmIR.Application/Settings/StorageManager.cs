/*
 * Initialises the image storage provider resolved from the IoC container and turns its domain
 * Result into an AppServiceResult, passing the failure message through unchanged.
 */
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Storage;

namespace NORVAVAN.PdmIR.Application.Settings
{
    /// <summary>
    /// 图像库管理
    /// </summary>
    public class StorageManager
    {
        /// <summary>
        /// 初始化图片仓储
        /// </summary>
        /// <returns></returns>
        public AppServiceResult InitStorage()
        {
            Result result = IoCHelper.GetInstance<IStorageProvider>().Init();
            if (!result.IsSuccess)
            {
                return AppServiceResult.Failed(result.Message);
            }
            return AppServiceResult.Successed();
        }
    }
}
