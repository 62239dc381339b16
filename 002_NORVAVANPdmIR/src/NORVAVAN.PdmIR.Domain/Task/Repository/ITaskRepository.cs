using System.Collections.Generic;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Domain.Task.Repository
{
    /// <summary>
    /// 本地任务的操作
    /// </summary>
    public interface ITaskRepository
    {
        /// <summary>
        /// 查询本地任务列表
        /// </summary>
        List<TaskData> QueryList();

        /// <summary>
        /// 查询本地任务列表
        /// </summary>
        List<TaskData> QueryList(LedgerID ledger);

        /// <summary>
        /// 获取本地任务对象
        /// </summary>
        TaskData GetTask(TaskID taskID);

        /// <summary>
        /// 删除本地任务
        /// </summary>
        Result Delete(TaskData task);

        /// <summary>
        /// 删除本地任务项
        /// </summary>
        Result Delete(TaskData taskData, TaskItemData taskItem);

        /// <summary>
        /// 保存巡检项
        /// </summary>
        Result SaveItem(TaskItemData taskItemData);

        /// <summary>
        /// 保存任务
        /// </summary>
        Result Save(TaskData taskData);

        /// <summary>
        /// 保存任务
        /// </summary>
        Result SaveTaskInfo(TaskData taskData);
    }
}
