/*
 * Ledger tab of the device window. The controller is bound to this view model, pushes device
 * ledgers in through DeviceLedgerList and reads checked and selected rows back. The four buttons
 * sync ledgers to local, open the import of local ledgers into the device, open the upload, and
 * show details of the selected ledger. Dialog requests from the controller are forwarded to the
 * device notice. There, both upload entry points end in a DeviceRowsForm with a
 * DeviceLedgerUploadViewModel.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using System.Collections.Generic;
using MessageBoxResult = PelriBex.NaviTiR.Base.MessageBoxResult;

namespace PelriBex.NaviTiR.ViewModel.Device
{
    /// <summary>
    /// 设备窗口的台账页：设备上的台账，同步到本地，本地台账导入设备
    /// </summary>
    public class DeviceLedgerImportViewModel : DeviceRowsViewModel, Navitir.Controller.ViewModel.Device.ILedgerImportViewModel
    {
        private DeviceLedgerController controller;

        public DeviceLedgerImportViewModel(DeviceLedgerController controller, IDeviceFormNotice viewNotice)
        {
            this.controller = controller;
            this.controller.BindView(this);
            this.viewNotice = viewNotice;
            AddButton("ResSynToLocal", controller.SynData);
            AddButton("ResImportLedger", controller.OpenImportLedger);
            AddButton("ResUpload", controller.OpenSysLedger);
            // Ignored when no row is selected; otherwise AddLedgerForm is shown with the ledger
            // detail controller created by the device controller.
            AddButton("ResLookData", () => { if (SelectedRow != null) viewNotice.OpenAddLedgerForm(controller.CreateDeviceLedgerDetailController()); });
        }

        protected override void Load() { controller.LoadData(); }

        protected override void Filter() { controller.FilterData(); }

        public void Relase() { controller.Relase(); }

        /// <summary>
        /// Write-only; Name and CreateDateTime are passed to SetRows as the two per-row selectors.
        /// </summary>
        public List<DeviceLedgerVO> DeviceLedgerList
        {
            set { SetRows(value, a => a.Name, a => a.CreateDateTime); }
        }

        public List<DeviceLedgerVO> ListLedgerExportChecked => Checked<DeviceLedgerVO>();

        public DeviceLedgerVO SelectDeviceLedgerVO => Selected<DeviceLedgerVO>();

        /// <summary>
        /// ShowInformation and ShowDownSuccessMessage both end in ShowMessage.
        /// </summary>
        public void ShowInformation(string message) { ShowMessage(message); }

        public void ShowDownSuccessMessage(string message) { ShowMessage(message); }

        public void ShowSynLedgerForm(LedgerUploadController controller) { viewNotice.OpenLedgerUploadForm(controller); }

        public void OpenImportLedgerToDeviceForm(ImportLedgerToDeviceController controller) { viewNotice.OpenLedgerUploadForm(controller); }

        /// <summary>
        /// 是否连同日常巡检数据一起同步
        /// </summary>
        public EnumAsk ShowSynNotifyDialog()
        {
            var result = viewNotice.ShowQuestion(LanguageUtils.LanguageUtil.GetLanguageStr("ResSynDailyFromDevice"), MessageBoxButtonType.YesNoCancel);
            // Yes maps to Yes and No maps to No; Cancel and any other result map to Cancel.
            return result == MessageBoxResult.Yes ? EnumAsk.Yes : (result == MessageBoxResult.No ? EnumAsk.No : EnumAsk.Cancel);
        }

        public void OpenSynDeviceLedgerForm(SynDeviceLedgerBaseController controller) { viewNotice.OpenSynDeviceLedgerForm(controller); }
    }
}
