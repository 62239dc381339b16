/*
 * Shows local ledgers as checkable rows, uploads the checked ones to a device, and writes each
 * ledger's progress into its row's status. Either of two controllers binds itself and hands over
 * its load, filter and upload actions. Bind stores these so that the base class's Load and Filter,
 * and the single import button, call them. The controller fills rows through LedgerSiteUploads and
 * reads the checked ones back through LedgerSiteUploadChecked. It then reports progress through
 * Begin, Process, Failed and Complate, each of which finds rows by ledger ID and rewrites their
 * status.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using System.Collections.Generic;

namespace PelriBex.NaviTiR.ViewModel.Device
{
    /// <summary>
    /// 本地台账导入设备（LedgerUploadController、ImportLedgerToDeviceController），逐行显示状态
    /// </summary>
    public class DeviceLedgerUploadViewModel : DeviceRowsViewModel, ILedgerUploadViewModel
    {
        /// <summary>
        /// Filter and load delegates stay null until Bind runs, so Load and Filter only work after
        /// construction finishes.
        /// </summary>
        private System.Action filter;

        public DeviceLedgerUploadViewModel(LedgerUploadController controller, IDeviceFormNotice viewNotice)
        {
            controller.BindView(this);
            // Both constructors end up in the same state. Bind also stores the notice that
            // ShowWarningMessage and the base dialog helpers use.
            Bind(viewNotice, controller.LoadData, controller.FilterData, controller.UploadToDevice);
        }

        public DeviceLedgerUploadViewModel(ImportLedgerToDeviceController controller, IDeviceFormNotice viewNotice)
        {
            controller.BindView(this);
            Bind(viewNotice, controller.LoadData, controller.FilterData, controller.UploadToDevice);
        }

        private System.Action load;

        private void Bind(IDeviceFormNotice viewNotice, System.Action load, System.Action filter, System.Action upload)
        {
            this.viewNotice = viewNotice;
            this.load = load;
            this.filter = filter;
            AddButton("ResImport", upload);
        }

        protected override void Load() { load(); }

        protected override void Filter() { filter(); }

        public List<LedgerSiteUploadVO> LedgerSiteUploads
        {
            // The row name is the ledger name and the info column is its ID. The VO itself is kept
            // as row data, which the status updates cast back to LedgerSiteUploadVO to compare
            // IDs.
            set { SetRows(value, a => a.Name, a => a.ID); }
        }

        public List<LedgerSiteUploadVO> LedgerSiteUploadChecked => Checked<LedgerSiteUploadVO>();

        public string MenuTitle
        {
            set
            {
                Title = value;
                OnPropertyChanged("Title");
            }
        }

        public void ShowWarningMessage(string message) { viewNotice.ShowWarning(message); }

        /// <summary>
        /// Successful IDs are marked first and failed IDs second, so an ID found in both lists ends
        /// with the failure text.
        /// </summary>
        public void RefreshSynStatus(List<string> sucessedIdList, List<string> failedIdList)
        {
            SetStatus(a => sucessedIdList.Contains(((LedgerSiteUploadVO)a).ID), LanguageUtil.GetLanguageStr("ResSucess"));
            SetStatus(a => failedIdList.Contains(((LedgerSiteUploadVO)a).ID), LanguageUtil.GetLanguageStr("ResFaild"));
        }

        private void SetLedgerStatus(LedgerID ledgerID, string status)
        {
            SetStatus(a => ((LedgerSiteUploadVO)a).ID == ledgerID.ID, status);
        }

        public void Begin(LedgerID ledgerID, DeviceID deviceID) { SetLedgerStatus(ledgerID, "0%"); }

        /// <summary>
        /// A template start leaves the row's status unchanged.
        /// </summary>
        public void TemplateBegin(LedgerID ledgerID, List<PointID> pointIDList, DeviceID deviceID) { }

        public void Failed(LedgerID ledgerID, string message, DeviceID deviceID) { SetLedgerStatus(ledgerID, message); }

        public void Complate(LedgerID ledgerID, DeviceID deviceID, List<PointID> successList, List<PointID> failedList)
        {
            // The row shows success only when no point failed; a single failed point gives the
            // whole ledger the failure text.
            SetLedgerStatus(ledgerID, LanguageUtil.GetLanguageStr(failedList.Count == 0 ? "ResSucess" : "ResFaild"));
        }

        public void Process(LedgerID ledgerID, int value, int totalValue, DeviceID deviceID)
        {
            // Integer percentage: value 3 of total 7 gives 300 / 7 = 42%. A total of 0 shows 0%
            // instead of dividing by zero.
            SetLedgerStatus(ledgerID, (totalValue > 0 ? value * 100 / totalValue : 0) + "%");
        }

        public void SynComplateAll() { ShowMessage(LanguageUtil.GetLanguageStr("ResSynComplate")); }
    }
}
