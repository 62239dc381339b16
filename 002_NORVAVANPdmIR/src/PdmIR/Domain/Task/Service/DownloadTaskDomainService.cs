using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Service;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;

namespace NORVAVAN.PdmIR.Domain.Task.Service
{
    /// <summary>
    /// 下载任务领域服务（逐项下载）
    /// </summary>
    public class DownloadTaskDomainService
    {
        private readonly ICloudTaskRepository cloudTaskRepository = IoCHelper.GetInstance<ICloudTaskRepository>();
        private readonly ICloudLedgerRepository cloudLedgerRepository = IoCHelper.GetInstance<ICloudLedgerRepository>();

        /// <summary>
        /// 下载任务：先下载任务的台账，再逐项下载任务项
        /// </summary>
        /// <param name="taskID">任务ID</param>
        /// <param name="synTaskListener">进度监听器</param>
        public void Download(TaskID taskID, ISynTaskListener synTaskListener)
        {
            synTaskListener.OnBegin(taskID);
            Result<TaskData> taskResult = cloudTaskRepository.GetTask(taskID);
            if (!taskResult.IsSuccess || taskResult.Data == null)
            {
                synTaskListener.OnFailed(taskID, taskResult.Message);
                return;
            }
            TaskData cloudTaskData = taskResult.Data;
            Result<Ledger.Entity.Ledger> ledgerResult = cloudLedgerRepository.GetLedger(new LedgerID(cloudTaskData.LedgerID));
            if (ledgerResult.IsSuccess)
            {
                ledgerResult = new DownloadLedgerDomainService().Download(ledgerResult.Data);
            }
            if (!ledgerResult.IsSuccess)
            {
                synTaskListener.OnFailed(taskID, ledgerResult.Message);
                return;
            }
            cloudTaskRepository.Download(cloudTaskData.TaskItemDataList, cloudTaskData, synTaskListener);
        }
    }
}
