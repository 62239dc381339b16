/*
 * One view model serves both the ledger import and the daily import from several devices, because
 * it implements both import view interfaces. The caller passes a factory that receives this view
 * model and returns the concrete import controller, so the controller holds the view before any
 * button exists. Import runs SynDataToLocal, and viewing data asks the controller to open details
 * once a row is selected. Every Show method forwards its controller to the matching dialog on the
 * device notice.
 */
using PelriBex.Navitir.Controller.Daily;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using System;
using System.Collections.Generic;

namespace PelriBex.NaviTiR.ViewModel.Device
{
    /// <summary>
    /// 从多台设备导入台账（DeviceImportLedgerController）或日常巡检（DeviceImportDailyController），完成后显示导入结果
    /// </summary>
    public class DeviceImportViewModel : DeviceRowsViewModel, IDeviceImportLedgerViewModel, IDeviceImportDailyViewModel
    {
        private DeviceImportController controller;

        public DeviceImportViewModel(IDeviceFormNotice viewNotice, Func<DeviceImportViewModel, DeviceImportController> controller)
        {
            this.viewNotice = viewNotice;
            // This must run before AddButton: the method group on the next line binds to the
            // controller instance at that moment, so the controller has to be assigned already.
            this.controller = controller(this);
            AddButton("ResImport", this.controller.SynDataToLocal);
            AddButton("ResLookData", () => { if (SelectedRow != null) this.controller.OpenDetial(); });
        }

        protected override void Load() { controller.LoadData(); }

        protected override void Filter() { controller.FilterData(); }

        public override void Release() { controller.Release(); }

        public List<DeviceImportLedgerVO> LedgerImports
        {
            // The secondary selector joins the model and serial number with a space; for example,
            // model "T5" and serial "001" give "T5 001".
            set { SetRows(value, a => a.Name, a => a.DeviceModel + " " + a.DeviceSerinumber); }
        }

        public List<DeviceImportLedgerVO> LedgerImportsChecked => Checked<DeviceImportLedgerVO>();

        public DeviceImportLedgerVO SelectLedgerVO => Selected<DeviceImportLedgerVO>();

        public void ShowAddLedgerForm(LedgerDetailBaseController controller) { viewNotice.OpenAddLedgerForm(controller); }

        public void ShowDailyMainForm(DailyMainBaseController controller) { viewNotice.OpenDailyMainForm(controller); }

        public void ShowDeviceImportResultForm(DeviceImportResultController controller) { viewNotice.OpenDeviceImportResultForm(controller); }

        public void ShowSynDeviceLedgerForm(SynDeviceLedgerBaseController controller) { viewNotice.OpenSynDeviceLedgerForm(controller); }

        public void ShowSynDeviceDailyForm(SynDeviceDailyBaseController controller) { viewNotice.OpenSynDeviceDailyForm(controller); }
    }
}
