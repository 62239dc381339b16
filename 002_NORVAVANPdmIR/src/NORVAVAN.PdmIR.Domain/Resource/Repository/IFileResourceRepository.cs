using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Resource.Entity;


namespace NORVAVAN.PdmIR.Domain.Resource.Repository
{
    /// <summary>
    /// 文件资源操作
    /// </summary>
    public interface IFileResourceRepository
    {
        /// <summary>
        /// 获取资源的健
        /// </summary>
        LedgerID GetTemplateResource(ResourceKey key);

        /// <summary>
        /// 获取资源的健
        /// </summary>
        TaskID GetTaskResource(ResourceKey key);

        /// <summary>
        /// 外检修日常资源的检索
        /// </summary>
        LedgerID GetDailyResource(ResourceKey key);

        /// <summary>
        /// 获取外检修任务相关资源
        /// </summary>
        TaskID GetTaskExResource(ResourceAttchKey key);

    }
}
