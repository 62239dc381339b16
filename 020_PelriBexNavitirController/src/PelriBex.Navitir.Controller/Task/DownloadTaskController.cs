/*
 * Downloads selected tasks from the cloud to local storage, one at a time. For each task it reads
 * the task's metadata from the cloud and downloads the task's ledger. It downloads the task itself
 * only if the base class's ledger check passes. Both services receive this controller as their
 * listener, so progress and completion reach the view through the base class callbacks.
 */
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using System.Threading.Tasks;
using NORVAVAN.PdmIR.Application.Task.DTO;
using System.Collections.Generic;
using PelriBex.Navitir.Controller.VO.Task;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Task.Service;

namespace PelriBex.Navitir.Controller.Task
{
    /**
     * 从云端下载任务到本地--控制器
     */
    public class DownloadTaskController : SynTaskBaseController
    {
        private DownloadTaskService downloadTaskService = new DownloadTaskService();
        private DownloadLedgerService downloadLedgerService = new DownloadLedgerService();
        private QueryCloudTaskService queryCloudTaskService = new QueryCloudTaskService();

        public DownloadTaskController(List<TaskInfoDTO> taskInfoDTOs) : base(taskInfoDTOs)
        {
        }

        public override void Load()
        {
            this.view.Title = LanguageUtil.GetLanguageStr("ResDownloadTaskFromCloud");
            this.view.BtnText = LanguageUtil.GetLanguageStr("ResDownLoad");
            this.view.SynTaskVOList = this.synTaskVOList;
        }

        /// <summary>
        /// SetSynTask must come first so that ledger callbacks report on this task's row. A failed
        /// metadata query is recorded as a task failure, which still counts toward overall
        /// completion.
        /// </summary>
        public override async void Syn()
        {
            foreach (SynTaskVO synTaskVO in this.synTaskVOList)
            {
                TaskID taskID = new TaskID(synTaskVO.ID);
                SetSynTask(taskID);

                //1.获取任务元数据
                var taskResult = this.queryCloudTaskService.GetTask(taskID);
                if (taskResult.IsSuccess)
                {
                    //2.下载模板到本地
                    LedgerID ledgerID = new LedgerID(taskResult.Data.LedgerID);
                    await this.downloadLedgerService.Download(ledgerID, this);

                    //3.下载任务到本地
                    if (this.SynLedgerHaveSuccess())
                    {
                        // SynLedgerHaveSuccess reads the point lists stored by the ledger
                        // callbacks. If the ledger failed, or every one of its points failed, the
                        // task is skipped.
                        await this.downloadTaskService.Download(taskID, this);
                    }
                }
                else
                {
                    this.OnFailed(taskID, taskResult.Message);
                }

            }
        }
    }
}
