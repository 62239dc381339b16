/*
 * Lists task sources from several devices, each row showing the device model and serial, and
 * offers import and detail buttons. Unlike the other device lists, it creates its own
 * DeviceImportTaskController and passes itself in. It overrides Release to release that
 * controller. The Show methods route the detail, sync and import result forms through viewNotice.
 */
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using System.Collections.Generic;

namespace PelriBex.NaviTiR.ViewModel.Device
{
    /// <summary>
    /// 从多台设备导入任务，完成后显示导入结果
    /// </summary>
    public class TaskImportManyViewModel : DeviceRowsViewModel, ITaskImportManyViewModel
    {
        private Navitir.Controller.Device.DeviceImportTaskController controller;

        public TaskImportManyViewModel(IDeviceFormNotice viewNotice)
        {
            this.viewNotice = viewNotice;
            // viewNotice is assigned first, so it is already set when the controller receives this
            // view model.
            this.controller = new Navitir.Controller.Device.DeviceImportTaskController(this);
            AddButton("ResImport", () => controller.SynToLocal());
            // Without a selected row the detail button does nothing.
            AddButton("ResLookData", () => { if (SelectedRow != null) controller.OpenDetail(); });
        }

        protected override void Load() { controller.LoadData(); }

        protected override void Filter() { controller.FilterData(); }

        public override void Release() { controller.Release(); }

        public List<TaskImportManyDeviceModelVO> ListTaskExport
        {
            // Model and serial are joined by one space: model "X1" and serial "123" show as "X1
            // 123".
            set { SetRows(value, a => a.Name, a => a.DeviceModel + " " + a.DeviceSerinumber); }
        }

        public List<TaskImportManyDeviceModelVO> ListTaskExportChecked => Checked<TaskImportManyDeviceModelVO>();

        public string search => SearchText;

        public TaskImportManyDeviceModelVO SelectTaskImportModel => Selected<TaskImportManyDeviceModelVO>();

        public void RefreshDownStatus(TaskImportManyDeviceModelVO ledgerImport)
        {
            // The row is matched by reference. The result message wins over the download type name
            // when it is not null.
            SetStatus(a => a == ledgerImport, ledgerImport.ResultMessage ?? ledgerImport.DownType.ToString());
        }

        public void ShowTaskDetailForm(Navitir.Controller.Task.TaskDetailController controller) { viewNotice.OpenTaskDetailForm(controller); }

        public void ShowDeviceImportResultForm(Navitir.Controller.Device.DeviceImportResultController controller) { viewNotice.OpenDeviceImportResultForm(controller); }

        public void ShowSynDeviceTaskForm(Navitir.Controller.Task.SynDeviceTaskToLocalController controller) { viewNotice.OpenSynDeviceTaskForm(controller); }
    }
}
