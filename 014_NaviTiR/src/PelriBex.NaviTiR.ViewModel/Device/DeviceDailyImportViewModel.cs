/*
 * Daily inspection tab of the device window. The controller is bound to this view model, pushes
 * rows in through LedgerDailys and reads checked and selected rows back through the typed getters.
 * Load and Filter delegate to the controller. The two buttons run SynToLocal and open the daily
 * main window for the selected row. Sync and message requests are passed on to the device notice.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using System.Collections.Generic;

namespace PelriBex.NaviTiR.ViewModel.Device
{
    /// <summary>
    /// 设备窗口的日常巡检页：设备上各台账的日常巡检，查看（主界面、测点趋势、记录），导入到本地
    /// </summary>
    public class DeviceDailyImportViewModel : DeviceRowsViewModel, IDailyImportViewModel
    {
        private DeviceDailyController controller;

        public DeviceDailyImportViewModel(DeviceDailyController controller, IDeviceFormNotice viewNotice)
        {
            this.controller = controller;
            this.controller.BindView(this);
            this.viewNotice = viewNotice;
            AddButton("ResSynToLocal", controller.SynToLocal);
            // Does nothing when no row is selected; otherwise the controller creates the
            // controller that the daily main window is opened with.
            AddButton("ResLookData", () => { if (SelectedRow != null) viewNotice.OpenDailyMainForm(controller.CreateDeviceDailyMainController()); });
        }

        protected override void Load() { controller.LoadData(); }

        protected override void Filter() { controller.FilterData(); }

        public void Relase() { controller.Relase(); }

        /// <summary>
        /// Write-only; SiteName and ModifiedDate are passed to SetRows as the two per-row
        /// selectors.
        /// </summary>
        public List<DeviceLedgerDailyVO> LedgerDailys
        {
            set { SetRows(value, a => a.SiteName, a => a.ModifiedDate); }
        }

        public List<DeviceLedgerDailyVO> ListLedgerExportChecked => Checked<DeviceLedgerDailyVO>();

        public DeviceLedgerDailyVO SelectDeviceLedgerDaily => Selected<DeviceLedgerDailyVO>();

        public void ShowDownSuccessMessage(string message) { ShowMessage(message); }

        public void OpenSynDailyForm(SynDeviceDailyBaseController controller) { viewNotice.OpenSynDeviceDailyForm(controller); }
    }
}
