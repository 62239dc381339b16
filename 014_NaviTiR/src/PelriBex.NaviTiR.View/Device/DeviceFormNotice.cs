/*
 * Opens the device dialogs on top of everything InspectionNotice already provides. Each method
 * wraps its controller in a window and shows it through the inherited Show, so every dialog is
 * modal and owned by the window that the owner delegate returns. Ledger upload, import into a
 * device and device task sync all reuse DeviceRowsForm, each with a different view model factory.
 * Ledger sync, daily sync, ledger details and import results each use their own form.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.View.Inspection;
using PelriBex.NaviTiR.View.Ledger;
using PelriBex.NaviTiR.ViewModel.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using System;
using System.Windows;

namespace PelriBex.NaviTiR.View.Device
{
    /// <summary>
    /// 设备窗口与多台设备导入的界面通知：任务详情、日常巡检主界面沿用任务与日常巡检的窗口，台账详情沿用AddLedgerForm，
    /// 台账、日常巡检同步沿用SynDeviceLedgerForm2、SynInspectDataForm，导入结果为DeviceImportResultForm
    /// </summary>
    public class DeviceFormNotice : InspectionNotice, IDeviceFormNotice
    {
        public DeviceFormNotice(IBaseNotice notice, Func<Window> owner) : base(notice, owner)
        {
        }

        /// <summary>
        /// The two OpenLedgerUploadForm overloads differ only in controller type, and both show a
        /// DeviceLedgerUploadViewModel inside a DeviceRowsForm.
        /// </summary>
        public void OpenLedgerUploadForm(LedgerUploadController controller) { Show(new DeviceRowsForm(n => new DeviceLedgerUploadViewModel(controller, n))); }

        public void OpenLedgerUploadForm(ImportLedgerToDeviceController controller) { Show(new DeviceRowsForm(n => new DeviceLedgerUploadViewModel(controller, n))); }

        public void OpenSynDeviceLedgerForm(SynDeviceLedgerBaseController controller) { Show(new SynDeviceLedgerForm2(controller)); }

        public void OpenSynDeviceDailyForm(SynDeviceDailyBaseController controller) { Show(new SynInspectDataForm(controller)); }

        public void OpenSynDeviceTaskForm(Navitir.Controller.Task.SynDeviceTaskBaseController controller) { Show(new DeviceRowsForm(n => new SynDeviceTaskViewModel(controller, n))); }

        public void OpenAddLedgerForm(LedgerDetailBaseController controller) { Show(new AddLedgerForm(controller)); }

        public void OpenDeviceImportResultForm(DeviceImportResultController controller) { Show(new DeviceImportResultForm(controller)); }
    }
}
