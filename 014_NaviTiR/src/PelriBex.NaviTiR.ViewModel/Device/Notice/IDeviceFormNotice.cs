/*
 * Extends the inspection notice with methods that open child windows for controllers the device
 * view models receive: ledger upload, syncing ledgers, daily inspections and tasks, adding a
 * ledger, and import results. The two OpenLedgerUploadForm overloads take the two controller types
 * that DeviceLedgerUploadViewModel accepts.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.NaviTiR.ViewModel.Inspection.Notice;

namespace PelriBex.NaviTiR.ViewModel.Device.Notice
{
    /// <summary>
    /// 设备窗口（台账、任务、日常巡检）与多台设备导入的界面通知：打开由控制器创建的子窗口
    /// </summary>
    public interface IDeviceFormNotice : IInspectionNotice
    {
        void OpenLedgerUploadForm(LedgerUploadController controller);

        void OpenLedgerUploadForm(ImportLedgerToDeviceController controller);

        void OpenSynDeviceLedgerForm(SynDeviceLedgerBaseController controller);

        void OpenSynDeviceDailyForm(SynDeviceDailyBaseController controller);

        void OpenSynDeviceTaskForm(Navitir.Controller.Task.SynDeviceTaskBaseController controller);

        void OpenAddLedgerForm(LedgerDetailBaseController controller);

        void OpenDeviceImportResultForm(DeviceImportResultController controller);
    }
}
