/*
 * Lists the tasks on a device as rows, with buttons to sync checked tasks to local storage and to
 * view the selected task's details. DeviceTaskController binds to it, loads and filters the data,
 * and pushes rows through ListTaskExport. It reads back the checked VOs, the selected VO and the
 * search text, and reports each task's download state through RefreshDownStatus.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using System.Collections.Generic;

namespace PelriBex.NaviTiR.ViewModel.Device
{
    /// <summary>
    /// 设备窗口的任务页：设备上的任务，查看详情，导入到本地
    /// </summary>
    public class DeviceTaskImportViewModel : DeviceRowsViewModel, ITaskImportViewModel
    {
        private DeviceTaskController controller;

        public DeviceTaskImportViewModel(DeviceTaskController controller, IDeviceFormNotice viewNotice)
        {
            this.controller = controller;
            this.controller.BindView(this);
            this.viewNotice = viewNotice;
            AddButton("ResSynToLocal", controller.SynToLocal);
            // Without a selected row the detail button does nothing.
            AddButton("ResLookData", () => { if (SelectedRow != null) controller.OpenDetail(); });
        }

        protected override void Load() { controller.LoadData(); }

        protected override void Filter() { controller.FilterData(); }

        /// <summary>
        /// This is a separate method from the base Release, not an override; DeviceViewModel calls
        /// it for this tab.
        /// </summary>
        public void Relase() { controller.Relase(); }

        public TaskImportModelVO SelectTaskImportModelVO => Selected<TaskImportModelVO>();

        public List<TaskImportModelVO> ListTaskExport
        {
            // The row name is the task name and the info column is its ledger name.
            set { SetRows(value, a => a.Name, a => a.LedgerName); }
        }

        public List<TaskImportModelVO> ListTaskExportChecked => Checked<TaskImportModelVO>();

        public string Search => SearchText;

        public void RefreshDownStatus(TaskImportModelVO ledgerImport)
        {
            // The row is matched by reference to the given VO. Its error text is shown when
            // present, otherwise the name of its download type.
            SetStatus(a => a == ledgerImport, ledgerImport.DownErrorInfor ?? ledgerImport.DownType.ToString());
        }

        public void ShowTaskDetailForm(DeviceTaskDetailController controller) { viewNotice.OpenTaskDetailForm(controller); }

        public void ShowSynTaskForm(Navitir.Controller.Task.SynDeviceTaskBaseController controller) { viewNotice.OpenSynDeviceTaskForm(controller); }
    }
}
