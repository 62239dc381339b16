/*
 * Syncs device tasks into local storage, pulling each task's ledger first. For each
 * SynDeviceTaskVO in order, Syn calls SetSynTask and queries the task on its device. On success,
 * it awaits a ledger sync for the task's LedgerID, then a task sync only when SynLedgerHaveSuccess
 * returns true. If the query fails, OnFailed receives the query's message and the loop moves on to
 * the next task.
 */
using System;
using System.Collections.Generic;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.VO.Device;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Device.Service;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Types;

namespace PelriBex.Navitir.Controller.Device
{
    public class SynTaskToLocalController : SynDeviceTaskBaseController
    {
        private SynDeviceTaskToLocalService synDeviceTaskToLocalService = new SynDeviceTaskToLocalService();
        private SynDeviceLedgerToLocalService synDeviceLedgerToLocalService = new SynDeviceLedgerToLocalService();
        private QueryDeviceTaskService queryDeviceTaskService = new QueryDeviceTaskService();

        public SynTaskToLocalController(List<SynDeviceTaskVO> synDeviceTaskVOList)
        {
            // Kept by reference and handed unchanged to the view by Load.
            this.synDeviceTaskVOList = synDeviceTaskVOList;
        }

        public override void Load()
        {
            view.Title = LanguageUtil.GetLanguageStr("ResSyncTask");
            view.BtnText = LanguageUtil.GetLanguageStr("ResSyn");
            view.IsShowDeviceInfo = false;
            view.SynDeviceTaskVOList = synDeviceTaskVOList;
        }

        public override async void Syn()
        {
            foreach (SynDeviceTaskVO synDeviceTask in synDeviceTaskVOList)
            {
                TaskID taskID = new TaskID(synDeviceTask.ID);
                DeviceID deviceID = new DeviceID(synDeviceTask.DeviceSerialNumber);
                SetSynTask(taskID);
                var taskResult = queryDeviceTaskService.GetTask(taskID, deviceID);
                if (taskResult.IsSuccess)
                {
                    // The ledger sync reports through this controller as listener, and its outcome
                    // is checked before the task itself is synced.
                    await synDeviceLedgerToLocalService.Syn(new LedgerID(taskResult.Data.LedgerID), deviceID,
                        this);
                    if (SynLedgerHaveSuccess())
                    {
                        await synDeviceTaskToLocalService.Syn(taskID, deviceID, this);
                    }
                }
                else
                {
                    OnFailed(taskID, deviceID, taskResult.Message);
                }
            }
        }
    }
}
