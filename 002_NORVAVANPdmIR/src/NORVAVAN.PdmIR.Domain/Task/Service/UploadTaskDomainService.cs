/*
 * Sends local tasks to the cloud through the cloud repository in two ways. The first is a single
 * call for a ledger and task the caller already holds. The second is a per-item path: it loads the
 * task by ID from the local repository, looks up its ledger by the task's LedgerID, and passes
 * ledger, task, item list and listener to the repository.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;

namespace NORVAVAN.PdmIR.Domain.Task.Service
{
    /// <summary>
    /// 上传任务领域服务
    /// </summary>
    public class UploadTaskDomainService
    {
        private readonly ICloudTaskRepository cloudTaskRepository = IoCHelper.GetInstance<ICloudTaskRepository>();
        private readonly ITaskRepository taskRepository = IoCHelper.GetInstance<ITaskRepository>();
        private readonly ILedgerRepository ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();

        /// <summary>
        /// 把任务及其任务项数据上传到云端
        /// </summary>
        /// <param name="ledger">任务的台账</param>
        /// <param name="taskData">任务</param>
        public Result Upload(Ledger.Entity.Ledger ledger, TaskData taskData)
        {
            // The repository's Result is returned unchanged.
            return cloudTaskRepository.Upload(ledger, taskData);
        }

        /// <summary>
        /// 上传任务：逐项上传任务项（台账先由调用方上传）
        /// </summary>
        /// <param name="taskID">任务ID</param>
        /// <param name="synTaskListener">进度监听器</param>
        public void Upload(TaskID taskID, ISynTaskListener synTaskListener)
        {
            synTaskListener.OnBegin(taskID);
            TaskData taskData = taskRepository.GetTask(taskID);
            // taskData is dereferenced directly, so GetTask must return a task for this ID. Its
            // LedgerID string is wrapped into a LedgerID value for the ledger lookup.
            Ledger.Entity.Ledger ledger = ledgerRepository.GetLedger(new LedgerID(taskData.LedgerID));
            cloudTaskRepository.Upload(ledger, taskData, taskData.TaskItemDataList, synTaskListener);
        }
    }
}
