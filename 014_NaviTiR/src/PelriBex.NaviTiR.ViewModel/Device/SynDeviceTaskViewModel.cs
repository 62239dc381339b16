/*
 * Lists device tasks to be synced to local storage and shows progress per row, keyed by task ID
 * together with device serial number. SynDeviceTaskBaseController binds to it, fills the rows, and
 * may rename the window and the single sync button. As each task and its ledger are processed, it
 * calls back through the progress methods. Only Begin, Process, Failed, Complate and LedgerFailed
 * change a row's status; the other ledger and template callbacks leave it as it is. Filter is
 * empty, so search has no effect here.
 */
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using System.Collections.Generic;

namespace PelriBex.NaviTiR.ViewModel.Device
{
    /// <summary>
    /// 同步设备任务（连同其台账）到本地，逐行显示进度
    /// </summary>
    public class SynDeviceTaskViewModel : DeviceRowsViewModel, ISynDeviceTaskViewModel
    {
        private SynDeviceTaskBaseController controller;

        public SynDeviceTaskViewModel(SynDeviceTaskBaseController controller, IDeviceFormNotice viewNotice)
        {
            this.controller = controller;
            this.controller.BindView(this);
            this.viewNotice = viewNotice;
            AddButton("ResSyn", controller.Syn);
        }

        protected override void Load() { controller.Load(); }

        protected override void Filter() { }

        public List<SynDeviceTaskVO> SynDeviceTaskVOList
        {
            // The info column holds the device serial number, which SetTaskStatus also compares so
            // that the same task ID on different devices stays apart.
            set { SetRows(value, a => a.Name, a => a.DeviceSerialNumber); }
        }

        string ISynDeviceTaskViewModel.Title
        {
            set
            {
                Title = value;
                OnPropertyChanged("Title");
            }
        }

        public string BtnText
        {
            set
            {
                // Keeps the command of the first button, the sync button added in the constructor,
                // under the new label. A new list is assigned and notified because Buttons is a
                // plain List and changes inside it would not reach the view. Any other buttons
                // would be dropped.
                Buttons = new List<KeyValuePair<string, System.Windows.Input.ICommand>>()
                {
                    new KeyValuePair<string, System.Windows.Input.ICommand>(value, Buttons[0].Value)
                };
                OnPropertyChanged("Buttons");
            }
        }

        /// <summary>
        /// The value is ignored; this view has no device info to show or hide.
        /// </summary>
        public bool IsShowDeviceInfo { set { } }

        private void SetTaskStatus(TaskID taskID, DeviceID deviceID, string status)
        {
            // Both the task ID and the device serial must match. The casts expect every row to
            // hold a SynDeviceTaskVO.
            SetStatus(a => ((SynDeviceTaskVO)a).ID == taskID.ID && ((SynDeviceTaskVO)a).DeviceSerialNumber == deviceID.ID, status);
        }

        public void Begin(TaskID taskID, DeviceID deviceID) { SetTaskStatus(taskID, deviceID, "0%"); }

        public void TaskBegin(TaskID taskID, DeviceID deviceID, List<InspectDataID> inspectDataIDList) { }

        public void Failed(TaskID taskID, DeviceID deviceID, string message) { SetTaskStatus(taskID, deviceID, message); }

        public void Process(TaskID taskID, DeviceID deviceID, int value, int totalValue)
        {
            // Integer percentage: value 1 of total 3 gives 33%. A total of 0 shows 0%.
            SetTaskStatus(taskID, deviceID, (totalValue > 0 ? value * 100 / totalValue : 0) + "%");
        }

        public void Complate(TaskID taskID, DeviceID deviceID, List<InspectDataID> successList, List<InspectDataID> failedList)
        {
            // A single failed inspection item makes the row show the failure text.
            SetTaskStatus(taskID, deviceID, LanguageUtil.GetLanguageStr(failedList.Count == 0 ? "ResSucess" : "ResFaild"));
        }

        public void LedgerBegin(TaskID taskID, DeviceID deviceID) { }

        public void TemplateBegin(TaskID taskID, DeviceID deviceID, List<PointID> pointIDList) { }

        /// <summary>
        /// A ledger failure during a task's sync overwrites the task row with the ledger's message.
        /// </summary>
        public void LedgerFailed(TaskID taskID, DeviceID deviceID, string message) { SetTaskStatus(taskID, deviceID, message); }

        public void LedgerProcess(TaskID taskID, DeviceID deviceID, int value, int totalValue) { }

        public void LedgerComplate(TaskID taskID, DeviceID deviceID, List<PointID> successList, List<PointID> failedList) { }

        public void SynComplateAll() { ShowMessage(LanguageUtil.GetLanguageStr("ResSynComplate")); }
    }
}
