/*
 * Read-only view of one task stored on a device, with a button to copy it into the local store.
 * LoadData fetches the task from the device and builds a bay and device tree from its ledger,
 * keeping ledgerDTO for later calls. LoadPointList searches that ledger and marks each point with
 * the defect types from the task's items. CheckData refuses empty tasks and asks before
 * overwriting a local copy, and Save runs the sync and publishes Import events. Selecting a point
 * creates a DeviceTaskDataItemDetailController from the same task and ledger.
 */
using PelriBex.EventBus;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Request;
using NORVAVAN.PdmIR.Application.Task.Service;
using System;
using System.Collections.Generic;
using PelriBex.Navitir.Controller.Utils;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Controller.VO.Report;
using LedgerTestPointVO = PelriBex.Navitir.Controller.VO.Ledger.LedgerTestPointVO;

namespace PelriBex.Navitir.Controller.Device
{
    public class DeviceTaskDetailController : ReadOnlyTaskDetailController
    {
        private string taskId;
        private string serialNumber;
        /// <summary>
        /// Reads the local store, only to see whether this task is already there.
        /// </summary>
        private NORVAVAN.PdmIR.Application.Task.Service.QueryLocalTaskService LocalTaskService = new NORVAVAN.PdmIR.Application.Task.Service.QueryLocalTaskService();

        private NORVAVAN.PdmIR.Application.Device.Service.QueryDeviceLedgerService deviceQueryLedgerService = new NORVAVAN.PdmIR.Application.Device.Service.QueryDeviceLedgerService();

        private NORVAVAN.PdmIR.Application.Device.Service.QueryDeviceTaskService queryDeviceTaskService = new NORVAVAN.PdmIR.Application.Device.Service.QueryDeviceTaskService();

        private NORVAVAN.PdmIR.Application.Device.Service.SynDeviceLedgerService synDeviceLedgerService = new NORVAVAN.PdmIR.Application.Device.Service.SynDeviceLedgerService();

        private NORVAVAN.PdmIR.Application.Device.Service.SynDeviceTaskService synDeviceTaskService = new NORVAVAN.PdmIR.Application.Device.Service.SynDeviceTaskService();

        /// <summary>
        /// Null until GetLedgerTreeVO succeeds; LoadPointList and the data item controller both
        /// read it, so LoadData must run first.
        /// </summary>
        private NORVAVAN.PdmIR.Application.Ledger.DTO.LedgerDTO ledgerDTO;

        /// <summary>
        /// Starts as an empty DTO so that members read before LoadData find an object; a successful
        /// LoadData replaces it with the device's task.
        /// </summary>
        private NORVAVAN.PdmIR.Application.Task.DTO.TaskDTO taskDTO = new NORVAVAN.PdmIR.Application.Task.DTO.TaskDTO();

        public DeviceTaskDetailController(string serialNumber, string taskId)
        {
            this.serialNumber = serialNumber;
            this.taskId = taskId;
        }

        public override void LoadData()
        {
            // The OK button is relabelled as a sync action because nothing on this form can be
            // edited.
            view.OKButtonText = LanguageUtil.GetLanguageStr("ResSynToLocal");
            view.ReadOnly = true;
            AppServiceResult<NORVAVAN.PdmIR.Application.Task.DTO.TaskDTO> appResult = queryDeviceTaskService.GetTask(new TaskID(taskId), new DeviceID(serialNumber));
            if (appResult.IsSuccess)
            {
                taskDTO = appResult.Data;

                view.TaskName = taskDTO.Name;
                // The tree is built only once the task is known, since its LedgerID selects which
                // device ledger to read.
                view.LedgerTreeData = GetLedgerTreeVO();
            }
        }

        /// <summary>
        /// Builds a two-level tree: one level-1 Bay node per ledger location, and under it a
        /// level-2 Device node for each ledger device whose LocationID matches. For example,
        /// locations A and B with three devices, two of them in A, give two bays holding two
        /// devices and one device. Returns null when the ledger query fails.
        /// </summary>
        private LedgerTreeVO GetLedgerTreeVO()
        {
            AppServiceResult<NORVAVAN.PdmIR.Application.Ledger.DTO.LedgerDTO> appResult = deviceQueryLedgerService.GetLedger(new LedgerID(taskDTO.LedgerID), new DeviceID(serialNumber));
            if (appResult.IsSuccess)
            {
                ledgerDTO = appResult.Data;
                LedgerTreeVO ledgerTreeVO = new LedgerTreeVO(ledgerDTO.ID, ledgerDTO.Name);
                foreach (LocationDTO location in ledgerDTO.LocationList)
                {
                    LedgerTreeItemVO bay = new LedgerTreeItemVO("", 1, location.Name, LedgerTreeItemType.Bay, ledgerTreeVO);
                    ledgerTreeVO.Items.Add(bay);

                    List<NORVAVAN.PdmIR.Application.Ledger.DTO.DeviceDTO> deviceDTOList = this.ledgerDTO.DeviceList.FindAll(p => p.LocationID == location.ID);
                    foreach (NORVAVAN.PdmIR.Application.Ledger.DTO.DeviceDTO deviceDTO in deviceDTOList)
                    {
                        LedgerTreeItemVO device = new LedgerTreeItemVO("", 2, deviceDTO.Name, LedgerTreeItemType.Device, ledgerTreeVO);
                        bay.Items.Add(device);
                    }
                }
                return ledgerTreeVO;
            }
            else
            {
                return null;
            }
        }

        public override void LoadPointList()
        {
            // The search text is lower-cased before being passed to the ledger search.
            List<LedgerTestPointVO> listLedgerTestPointVO = LedgerHelper.SearchLedgerTestPoint(this.ledgerDTO, view.SelectedTreeNodeTag, view.SearchText.ToLower());
            listLedgerTestPointVO.ForEach(p =>
            {
                // Points are matched to task items by point ID; points with no item keep the
                // defect values the search gave them.
                NORVAVAN.PdmIR.Application.Task.DTO.TaskItemDTO taskItemDTO = taskDTO.TaskItemList.Find(di => string.Equals(p.TestPointID, di.PointId));
                if (taskItemDTO != null)
                {
                    p.SystemDefect = taskItemDTO.SystemDefectType;
                    p.UserDefect = taskItemDTO.UserDefectType;
                }
            });
            view.TestPointList = listLedgerTestPointVO;
        }

        public override void Save()
        {
            // The task is read again from the device first, so a failed read is reported with that
            // query's message and no sync is attempted.
            AppServiceResult<NORVAVAN.PdmIR.Application.Task.DTO.TaskDTO> appResult = queryDeviceTaskService.GetTask(new TaskID(taskId), new DeviceID(serialNumber));
            if (appResult.IsSuccess)
            {
                AppServiceResult result = synDeviceTaskService.Syn(new TaskID(taskId), new DeviceID(serialNumber));
                if (result.IsSuccess)
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResSynComplate"));
                    // Import events are published here, while the device task list publishes
                    // Update events after its own sync.
                    PelriBex.EventBus.EventBus.Current.Publish<TaskEvent>(new TaskEvent(TaskEventType.Import));
                    PelriBex.EventBus.EventBus.Current.Publish<LedgerEvent>(new LedgerEvent(LedgerEventType.Import));
                }
                else
                {
                    view.ShowMessage(result.Message);
                }
            }
            else
            {
                view.ShowMessage(appResult.Message);
            }
        }

        public override bool CheckData()
        {
            // A task with no items is refused before the local store is checked.
            if(taskDTO != null && taskDTO.TaskItemList.Count == 0)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResTaskNoFoundData"));
                return false;
            }

            AppServiceResult<NORVAVAN.PdmIR.Application.Task.DTO.TaskDTO> appResult = LocalTaskService.GetTask(new TaskID(taskDTO.ID));

            // A successful local lookup means a copy already exists, and the user's answer decides
            // whether the sync may overwrite it.
            if(appResult.IsSuccess)
            {
                bool isSave = view.AskYesORNo(LanguageUtil.GetLanguageStr("ResAskCoverTask").Replace("{0}", taskDTO.Name.Trim()));
                if (isSave)
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        public override DataItemDetailController CreateDataItemDetailController()
        {
            // The item may be null when the selected point has no measurement in this task; the
            // detail controller then leaves its view untouched.
            NORVAVAN.PdmIR.Application.Task.DTO.TaskItemDTO taskItemDTO = taskDTO.TaskItemList.Find(a => string.Equals(a.PointId, view.SelectedTestPoint.TestPointID));
            DeviceTaskDataItemDetailController dataItemDetailController = new DeviceTaskDataItemDetailController(taskDTO, taskItemDTO, ledgerDTO, serialNumber);
            return dataItemDetailController;
        }

        public SynTaskToLocalController CreateSynTaskToLocalController()
        {
            NORVAVAN.PdmIR.Application.Task.DTO.TaskItemDTO taskItemDTO = taskDTO.TaskItemList.Find(a => string.Equals(a.PointId, view.SelectedTestPoint.TestPointID));

            // Wraps this single task, with its ID, name and the device serial number, in a
            // one-entry list for the sync form.
            SynTaskToLocalController synTaskToLocalController = new SynTaskToLocalController(new List<SynDeviceTaskVO>() 
            { 
                new SynDeviceTaskVO()
                {
                    ID = taskDTO.ID,
                    Name = taskDTO.Name,
                    DeviceSerialNumber = serialNumber
                }
            });

            return synTaskToLocalController;
        }
    }


}
