/*
 * Declares the cloud task contract: list TaskInfo summaries, fetch a TaskData or one item, upload
 * a task together with its ledger, download, and delete by TaskID. Upload and Download each have a
 * second overload that takes an explicit TaskItemData list and an ISynTaskListener.
 */
using System.Collections.Generic;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Domain.Task.Repository
{
    /// <summary>
    /// 云端任务模块的操作
    /// </summary>
    public interface ICloudTaskRepository
    {
        /// <summary>
        /// 获取云端服务器任务列表
        /// </summary>
        Result<List<TaskInfo>> QueryList();

        /// <summary>
        /// 获取云端任务
        /// </summary>
        Result<TaskData> GetTask(TaskID taskID);

        /// <summary>
        ///  获取巡检项数据
        /// </summary>
        Result<TaskItemData> GetTaskItemData(TaskData taskData, TaskItemData taskItemData);


        /// <summary>
        /// 把任务及其任务项数据上传到云端服务器
        /// </summary>
        Result Upload(Ledger.Entity.Ledger ledger, TaskData taskData);

        /// <summary>
        /// 把任务目录下载到本地
        /// </summary>
        Result Download(TaskData taskData);

        /// <summary>
        /// 删除云端任务
        /// </summary>
        Result Delete(TaskID taskID);

        /// <summary>
        /// Listener overload of Download; it takes the item list separately from the cloud TaskData
        /// and returns a Result.
        /// </summary>
        Result Download(List<TaskItemData> taskItemDataList, TaskData cloudTaskData, ISynTaskListener synTaskListener);

        /// <summary>
        /// Listener overload of Upload; it returns void, so no Result comes back to the caller.
        /// </summary>
        void Upload(Ledger.Entity.Ledger localLedger,TaskData taskData, List<TaskItemData> taskItemDataList, ISynTaskListener synTaskListener);

    }

}
