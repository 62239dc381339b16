/*
 * Syncs selected tasks from their devices to local storage, one at a time. For each task it reads
 * the task's metadata from its device and syncs the task's ledger. It syncs the task itself only
 * when the base class's ledger check passes. This controller receives every progress and
 * completion callback.
 */
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using System.Threading.Tasks;
using System.Collections.Generic;
using PelriBex.Navitir.Controller.VO.Device;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Task.Service;

namespace PelriBex.Navitir.Controller.Task
{
    /**
     * 从设备同步任务到本地--控制器
     */
    public class SynDeviceTaskToLocalController : SynDeviceTaskBaseController
    {
        private SynDeviceTaskToLocalService synDeviceTaskToLocalService = new SynDeviceTaskToLocalService();
        private SynDeviceLedgerToLocalService synDeviceLedgerToLocalService = new SynDeviceLedgerToLocalService();
        private QueryDeviceTaskService queryDeviceTaskService = new QueryDeviceTaskService();

        public SynDeviceTaskToLocalController(List<SynDeviceTaskVO> synDeviceTaskVOList) : base()
        {
            this.synDeviceTaskVOList = synDeviceTaskVOList;
        }

        public override void Load()
        {
            this.view.Title = LanguageUtil.GetLanguageStr("ResSyncTask");
            this.view.BtnText = LanguageUtil.GetLanguageStr("ResSyn");
            // Device details are turned on because each row carries the serial number of its
            // device.
            this.view.IsShowDeviceInfo = true;
            this.view.SynDeviceTaskVOList = this.synDeviceTaskVOList;
        }

        /// <summary>
        /// Each task is paired with the device named by its serial number. SetSynTask comes first
        /// so that ledger callbacks report on this task's row.
        /// </summary>
        public override async void Syn()
        {
            foreach (SynDeviceTaskVO synDeviceTaskVO in this.synDeviceTaskVOList)
            {
                TaskID taskID = new TaskID(synDeviceTaskVO.ID);
                DeviceID deviceID = new DeviceID(synDeviceTaskVO.DeviceSerialNumber);
                SetSynTask(taskID);

                //1.获取任务元数据
                var taskResult = this.queryDeviceTaskService.GetTask(taskID, deviceID);
                if (taskResult.IsSuccess)
                {
                    //2.同步模板到本地
                    LedgerID ledgerID = new LedgerID(taskResult.Data.LedgerID);
                    await this.synDeviceLedgerToLocalService.Syn(ledgerID, deviceID, this);

                    //3.同步任务到本地
                    if (this.SynLedgerHaveSuccess())
                    {
                        // This step runs only if the ledger callbacks left at least one successful
                        // point, or an empty ledger.
                        await this.synDeviceTaskToLocalService.Syn(taskID, deviceID, this);
                    }
                }
                else
                {
                    // A failed metadata query is recorded as a task failure, so overall completion
                    // still counts this task.
                    this.OnFailed(taskID, deviceID, taskResult.Message);
                }
            }
        }
    }
}
