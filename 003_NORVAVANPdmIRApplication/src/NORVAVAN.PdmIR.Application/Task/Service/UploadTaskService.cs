/*
 * Uploads a stored task together with its ledger. The result-returning Upload loads the task and
 * then its ledger, and fails with a localized message if either is missing. It uploads the ledger
 * first and uploads the task only after that succeeds, returning the first failure message it
 * meets. The listener overload passes the task ID and listener straight to the domain service and
 * returns nothing.
 */
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Service;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using NORVAVAN.PdmIR.Domain.Task.Service;

namespace NORVAVAN.PdmIR.Application.Task.Service
{
    public class UploadTaskService
    {
        private readonly ITaskRepository taskRepository = IoCHelper.GetInstance<ITaskRepository>();
        private readonly ILedgerRepository ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        public AppServiceResult Upload(TaskID taskID)
        {
            var task = taskRepository.GetTask(taskID);

            if (task == null)
            {
                return AppServiceResult.Failed(LanguageUtil.GetLanguageStr("ResTaskNotExist"));
            }

            var ledger = ledgerRepository.GetLedger(new LedgerID(task.LedgerID));

            if (ledger == null)
            {
                return AppServiceResult.Failed(LanguageUtil.GetLanguageStr("ResTaskLedgerNoFound"));
            }

            //首先上传台账
            var ledgerResult = new UploadLedgerDomainService().Upload(ledger);
            // A failed ledger upload stops here, so the task is never sent without its ledger.
            if (!ledgerResult.IsSuccess)
            {
                return AppServiceResult.Failed(ledgerResult.Message);
            }

            //然后上传任务
            var taskResult = new UploadTaskDomainService().Upload(ledger,task);

            if (taskResult.IsSuccess)
            {
                return AppServiceResult.Successed();
            }
            else
            {
                return AppServiceResult.Failed(taskResult.Message);
            }
        }

        /// <summary>
        /// This overload skips the existence checks above and leaves lookup and error handling to
        /// UploadTaskDomainService.
        /// </summary>
        public void Upload(TaskID taskID, ISynTaskListener synTaskListener)
        {
            new UploadTaskDomainService().Upload(taskID, synTaskListener);
        }
    }
}
