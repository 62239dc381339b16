/*
 * Declares the device task contract, keyed by DeviceID. Four QueryList overloads filter by
 * nothing, by a QueryTime, by a LedgerID, or by both; single tasks and items can be read, and a
 * task can be downloaded with an item list. Every call here wraps its output in Result. The
 * LedgerID parameter named ledger is an ID, not a Ledger entity.
 */
using System.Collections.Generic;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Domain.Task.Repository
{
    /// <summary>
    /// 设备上的任务数据的操作
    /// </summary>
    public interface IDeviceTaskRepository
    {
        /// <summary>
        /// 查询设备任务列表
        /// </summary>
        Result<List<TaskData>> QueryList(DeviceID deviceID);

        /// <summary>
        /// 查询设备任务列表
        /// </summary>
        Result<List<TaskData>> QueryList(QueryTime queryTime, DeviceID deviceID);

        /// <summary>
        /// 查询设备任务列表
        /// </summary>
        Result<List<TaskData>> QueryList(LedgerID ledger, DeviceID deviceID);

        /// <summary>
        /// 查询设备任务列表
        /// </summary>
        Result<List<TaskData>> QueryList(LedgerID ledger, QueryTime queryTime, DeviceID deviceID);

        /// <summary>
        /// 获取设备任务列表
        /// </summary>
        Result<TaskData> GetTask(TaskID taskID, DeviceID deviceID);

        /// <summary>
        /// 把一个任务下载到本地
        /// </summary>
        Result Download(List<TaskItemData> taskItemList, TaskData taskData, DeviceID deviceID);

        /// <summary>
        /// 获取巡检项数据
        /// </summary>
        Result<TaskItemData> GetTaskItem(TaskItemData taskItem, TaskData taskData, DeviceID deviceID);


        /// <summary>
        /// Syncs a device task into a local ledger, taking the item list explicitly along with an
        /// ISynDeviceTaskListener. It follows the same shape as SynToLocal and SynTemplateToLocal
        /// in the device ledger contracts.
        /// </summary>
        Result SynTaskToLocal(List<TaskItemData> taskItemDataList, TaskData deviceTaskData, Ledger.Entity.Ledger localLedger, DeviceID deviceID, ISynDeviceTaskListener synDeviceTaskListener);
    }
}
