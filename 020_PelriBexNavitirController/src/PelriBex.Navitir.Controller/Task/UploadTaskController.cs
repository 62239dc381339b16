/*
 * Uploads selected local tasks to the cloud, one at a time. For each task it reads the task
 * locally, uploads its ledger, and uploads the task only when the ledger check passes. The upload
 * calls are not awaited. Instead, each step waits by polling the base class's completion flags,
 * which the listener callbacks set.
 */
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using System.Threading.Tasks;
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application.Task.DTO;
using PelriBex.Navitir.Controller.VO.Task;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Task.Service;

namespace PelriBex.Navitir.Controller.Task
{
    /**
     * 上传任务到云端--控制器
     */
    public class UploadTaskController : SynTaskBaseController
    {
        private UploadTaskService uploadTaskService = new UploadTaskService();
        private UploadLedgerService uploadLedgerService = new UploadLedgerService();
        private QueryLocalTaskService queryLocalTaskService = new QueryLocalTaskService();

        public UploadTaskController(List<TaskInfoDTO> taskInfoDTOs) : base(taskInfoDTOs)
        {
            
        }

        public override void Load()
        {
            this.view.Title = LanguageUtil.GetLanguageStr("ResUploadTaskToCloud");
            this.view.BtnText = LanguageUtil.GetLanguageStr("ResUpload");
            this.view.SynTaskVOList = this.synTaskVOList;
        }

        public override async void Syn()
        {
            foreach (SynTaskVO synTaskVO in this.synTaskVOList)
            {
                TaskID taskID = new TaskID(synTaskVO.ID);
                // SetSynTask must come first so that ledger callbacks show progress on this task's
                // row.
                SetSynTask(taskID);

                //1.获取任务元数据
                var taskResult = this.queryLocalTaskService.GetTask(taskID);
                if (taskResult.IsSuccess)
                {
                    //2.上传模板到云端
                    LedgerID ledgerID = new LedgerID(taskResult.Data.LedgerID);
                    this.uploadLedgerService.Upload(ledgerID, this);
                    // This returns only after a ledger callback sets the flag, so
                    // SynLedgerHaveSuccess below sees this ledger's point lists.
                    await this.WaitLedgerComplate();

                    //3.上传任务到云端
                    if (this.SynLedgerHaveSuccess())
                    {
                        this.uploadTaskService.Upload(taskID, this);
                        // Waiting for the task flag here makes tasks upload strictly one after
                        // another.
                        await this.WaitTaskComplate();
                    }
                }
                else
                {
                    // A task that cannot be read locally is counted as a failed task toward
                    // overall completion.
                    this.OnFailed(taskID, taskResult.Message);
                }
            }
        }
    }
}
