/*
 * Lists the tasks stored on one connected device and copies the tasks the user ticks into the
 * local store. The constructor subscribes to device connection changes and BindView attaches the
 * view. LoadData fills listImportExport from the device's task and ledger queries, and FilterData
 * and SetTaskList then show a sorted, optionally filtered part of that list. Both sync entry
 * points first run GetValidSynTaskList and store its result in validSynTaskList: SynToLocal gives
 * SynTaskToLocal to a wait form, which reads that field, while SynToLocal2 passes the same tasks
 * to a separate sync form. Relase drops the event subscription.
 */
using PelriBex.EventBus;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Device;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using PelriBex.Navitir.Controller.Utils;
using PelriBex.Navitir.Controller.VO.Report;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Task;
using DeviceDTO = NORVAVAN.PdmIR.Application.Device.DTO.DeviceDTO;


namespace PelriBex.Navitir.Controller.Device
{
    public class DeviceTaskController
    {
        private NORVAVAN.PdmIR.Application.Device.Service.QueryDeviceTaskService queryDeviceTaskService = new NORVAVAN.PdmIR.Application.Device.Service.QueryDeviceTaskService();
        private NORVAVAN.PdmIR.Application.Device.Service.QueryDeviceLedgerService queryDeviceLedgerService = new NORVAVAN.PdmIR.Application.Device.Service.QueryDeviceLedgerService();
        private ITaskImportViewModel view;
        /// <summary>
        /// Device whose tasks are shown; its SerialNumber keys every device query and the match
        /// against connection events.
        /// </summary>
        private DeviceDTO deviceDTO;

        /// <summary>
        /// Full list from the last LoadData; filtering reads it but never changes it, so clearing
        /// the search brings back every row.
        /// </summary>
        private List<TaskImportModelVO> listImportExport;
        /// <summary>
        /// Result of the last GetValidSynTaskList, kept as a field because SynTaskToLocal runs
        /// later through the wait form and takes no arguments.
        /// </summary>
        private List<TaskImportModelVO> validSynTaskList;

        private List<NORVAVAN.PdmIR.Application.Task.DTO.TaskDTO> taskDTOList;

        public DeviceTaskController(DeviceDTO deviceDTO)
        {
            this.deviceDTO = deviceDTO;
            listImportExport = new List<TaskImportModelVO>();
            // The bus keeps this handler until Relase unsubscribes it, so the controller keeps
            // reloading on connection changes until Relase is called.
            PelriBex.EventBus.EventBus.Current.Subscribe<ConnectStatusChangeDeviceEvent>(ConnectStatusChangeDeviceEventHandler);
        }

        public void BindView(ITaskImportViewModel view)
        {
            this.view = view;
        }

        public void Relase()
        {
            PelriBex.EventBus.EventBus.Current.Unsubscribe<ConnectStatusChangeDeviceEvent>(ConnectStatusChangeDeviceEventHandler);
        }

        private void ConnectStatusChangeDeviceEventHandler(ConnectStatusChangeDeviceEvent e)
        {
            // Events for other devices are ignored; only a change that lists this device's serial
            // number triggers a reload.
            if (e.DeviceList.Exists(a => string.Equals(a.SerialNumber, deviceDTO.SerialNumber)))
            {
                LoadData();
            }
        }

        public void LoadData()
        {
            // Without a bound view there is nowhere to show rows, so events that arrive before
            // BindView do nothing.
            if (view == null)
            {
                return;
            }
            listImportExport = new List<TaskImportModelVO>();

            AppServiceResult<List<NORVAVAN.PdmIR.Application.Ledger.DTO.LedgerDTO>> ledgerDTOResult = queryDeviceLedgerService.QueryLedger(new DeviceID(deviceDTO.SerialNumber));
            AppServiceResult<List<NORVAVAN.PdmIR.Application.Task.DTO.TaskDTO>> taskDTOResult = queryDeviceTaskService.QueryTask(new DeviceID(deviceDTO.SerialNumber));
            // The task query's success decides whether any rows are built, and ledgers are used
            // only for point counts. If either test fails, the list stays empty and the view is
            // cleared by SetTaskList below.
            if (taskDTOResult.IsSuccess && ledgerDTOResult.Data != null)
            {
                taskDTOList = taskDTOResult.Data;
                foreach (NORVAVAN.PdmIR.Application.Task.DTO.TaskDTO task in taskDTOList)
                {
                    // The ledger is matched by ID; a task whose ledger is not on the device gets
                    // an inspection point count of 0 below.
                    NORVAVAN.PdmIR.Application.Ledger.DTO.LedgerDTO curDealLedger = ledgerDTOResult.Data.Find(a => string.Equals(a.ID, task.LedgerID));

                    TaskImportModelVO taskImportModelVO = new TaskImportModelVO();

                    taskImportModelVO.DownType = DownType.未下载;
                    taskImportModelVO.DownErrorInfor = "";
                    taskImportModelVO.Name = task.Name;
                    taskImportModelVO.Id = task.ID;
                    taskImportModelVO.LedgerName = task.LedgerName;
                    // The fixed-width, year-first, zero-padded format makes text order match time
                    // order, and SetTaskList relies on that when sorting.
                    taskImportModelVO.CreateDateTime = task.CreatedDate.ToString("yyyy-MM-dd HH:mm:ss");
                    taskImportModelVO.UpdateDateTime = task.CreatedDate.ToString("yyyy-MM-dd HH:mm:ss");
                    taskImportModelVO.InspectPointCount = curDealLedger == null ? 0 : curDealLedger.InspectionPointList.Count;
                    // ComplatedCount is the number of task items recorded on the device for this
                    // task.
                    taskImportModelVO.ComplatedCount = task.TaskItemList.Count;
                    taskImportModelVO.DefectCount = task.DefectCount;

                    listImportExport.Add(taskImportModelVO);
                }
            }
            SetTaskList(listImportExport);
        }

        public void FilterData()
        {
            // A null or empty search shows the whole cached list.
            if (string.IsNullOrEmpty(view.Search))
            {
                SetTaskList(listImportExport);
            }
            else
            {
                // string.Contains compares case-sensitively, so a search matches a name or ledger
                // name only with the same capitals.
                List<TaskImportModelVO> filterList = listImportExport.FindAll(a =>(a.Name.Contains(view.Search) || a.LedgerName.Contains(view.Search)));
                SetTaskList(filterList);
            }
        }

        private void SetTaskList(List<TaskImportModelVO> taskList)
        {
            // Newest first, by sorting the formatted CreateDateTime text, which works because of
            // the format set in LoadData.
            view.ListTaskExport = taskList.OrderByDescending(a => a.CreateDateTime).ToList();
        }

        public void DelDeviceTask()
        {

        }

        public void OpenDetail()
        {
            DeviceTaskDetailController deviceTaskDetailController = new DeviceTaskDetailController(deviceDTO.SerialNumber, view.SelectTaskImportModelVO.Id);
            view.ShowTaskDetailForm(deviceTaskDetailController);
        }

        public void SynToLocal()
        {
            validSynTaskList = GetValidSynTaskList();
            if (validSynTaskList.Count == 0)
            {
                return;
            }
            // The wait form runs SynTaskToLocal, which reads validSynTaskList, so the field must
            // be assigned before this call.
            view.ShowWaitForm(SynTaskToLocal, LanguageUtil.GetLanguageStr("ResSynchronizing"));
        }

        public void SynToLocal2()
        {
            validSynTaskList = GetValidSynTaskList();
            if (validSynTaskList.Count == 0)
            {
                return;
            }

            // Each kept task becomes a SynDeviceTaskVO carrying the device serial number and
            // model, and SynTaskToLocalController receives the list.
            List<SynDeviceTaskVO> synDeviceTaskVOList = new List<SynDeviceTaskVO>();
            validSynTaskList.ForEach(task => 
            {
                synDeviceTaskVOList.Add(new SynDeviceTaskVO() 
                { 
                    ID = task.Id,
                    Name = task.Name,
                    DeviceSerialNumber = deviceDTO.SerialNumber,
                    DeviceModel = deviceDTO.Model
                });
            });

            SynTaskToLocalController controller = new SynTaskToLocalController(synDeviceTaskVOList);
            view.ShowSynTaskForm(controller);
        }

        /// <summary>
        /// Walks the ticked rows in order and keeps a task only if the user agrees to overwrite an
        /// existing local copy and the device copy has task items. Each rejection shows a prompt or
        /// a message naming that task. When the device query itself does not succeed, the task is
        /// kept without the item check. Returns an empty list when nothing is ticked.
        /// </summary>
        private List<TaskImportModelVO> GetValidSynTaskList()
        {
            List<TaskImportModelVO> validSynTaskList = new List<TaskImportModelVO>();
            if (view.ListTaskExportChecked != null)
            {
                for (int index = 0; index < view.ListTaskExportChecked.Count; index++)
                {
                    TaskImportModelVO task = view.ListTaskExportChecked[index];
                    // SynLedger is set on every ticked row, including rows skipped below.
                    task.SynLedger = true;

                    VerifyLocalTaskService verifyLocalTaskService = new VerifyLocalTaskService();
                    if (verifyLocalTaskService.IsTaskExist(new TaskID(task.Id)))
                    {
                        // Declining the overwrite prompt skips only this task; the loop goes on
                        // with the next one.
                        if (!view.AskYesORNo(LanguageUtil.GetLanguageStr("ResAskCoverTask").Replace("{0}", task.Name)))
                        {
                            continue;
                        }
                    }

                    AppServiceResult<NORVAVAN.PdmIR.Application.Task.DTO.TaskDTO> result = queryDeviceTaskService.GetTask(new TaskID(task.Id), new DeviceID(deviceDTO.SerialNumber));
                    if (result.IsSuccess)
                    {
                        // A task with no item data on the device is reported by name and left out.
                        if (result.Data == null || result.Data.TaskItemList == null || result.Data.TaskItemList.Count <= 0)
                        {
                            view.ShowMessageDialog(LanguageUtil.GetLanguageStr("ResTaskNoFoundDataInfo").Replace("{0}", task.Name));
                            continue;
                        }
                    }
                    validSynTaskList.Add(task);
                }
            }
            return validSynTaskList;
        }

        /// <summary>
        /// Syncs each valid task in turn; a failure shows its message and the loop moves on, so one
        /// failing task does not stop the rest. The completion message and the Update events for
        /// tasks and ledgers follow after the loop, whether or not any sync failed.
        /// </summary>
        private void SynTaskToLocal()
        {
            foreach (TaskImportModelVO task in validSynTaskList)
            {
                NORVAVAN.PdmIR.Application.Device.Service.SynDeviceTaskService deviceTaskService = new NORVAVAN.PdmIR.Application.Device.Service.SynDeviceTaskService();
                AppServiceResult result = deviceTaskService.Syn(new TaskID(task.Id), new DeviceID(deviceDTO.SerialNumber));
                if (!result.IsSuccess)
                {
                    view.ShowMessage(result.Message);
                }
            }
            view.ShowMessage(LanguageUtil.GetLanguageStr("ResSynComplate"));
            PelriBex.EventBus.EventBus.Current.Publish<TaskEvent>(new TaskEvent(TaskEventType.Update));
            PelriBex.EventBus.EventBus.Current.Publish<LedgerEvent>(new LedgerEvent(LedgerEventType.Update));
        }

    }
}
