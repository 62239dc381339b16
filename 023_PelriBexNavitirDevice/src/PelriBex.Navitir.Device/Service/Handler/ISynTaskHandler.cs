/*
 * Declares syncing one task item's data from the given device to the local side, returning a
 * Result.
 */
namespace PelriBex.Navitir.Device.Service.Handler
{
    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Task.Entity;
    using PelriBex.Navitir.Types;

    public interface ISynTaskHandler
    {
        /// <summary>
        /// 异步同步巡检任务数据到本地.
        /// </summary>
        Result SynToLocal(TaskItemData taskItemData, DeviceID deviceID);
    }
}
