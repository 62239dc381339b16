/*
 * Backs the window that downloads chosen ledgers from the cloud, using the row grid and Run button
 * from LedgerRowsViewModel. The bound LedgerDownloadController fills the rows through
 * LedgerDownLoadVOs, and the controller's Down does the download. Closing the window calls the
 * controller's Cancel.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.NaviTiR.Base;
using System.Collections.Generic;
using System.ComponentModel;

namespace PelriBex.NaviTiR.ViewModel.Ledger
{
    /// <summary>
    /// 从云端下载台账
    /// </summary>
    public class LedgerDownLoadViewModel : LedgerRowsViewModel, ILedgerDownLoadViewModel
    {
        private LedgerDownloadController controller;

        public LedgerDownLoadViewModel(LedgerDownloadController controller, IBaseNotice viewNotice)
        {
            this.controller = controller;
            this.controller.BindView(this);
            this.viewNotice = viewNotice;
            this.Title = LanguageUtil.GetLanguageStr("ResDownloadLedgerFromCloud");
            this.BtnText = LanguageUtil.GetLanguageStr("ResDownLoad");
        }

        public List<LedgerDownLoadVO> LedgerDownLoadVOs
        {
            // Write-only: each VO becomes a row with its ID and Name, in the same order.
            set { this.Rows = ToRows(value, a => a.ID, a => a.Name); }
        }

        protected override void Load()
        {
            this.controller.LoadData();
        }

        /// <summary>
        /// This runs on a thread-pool task started by RunCommand, and the button stays off while
        /// Down runs.
        /// </summary>
        protected override void Run()
        {
            this.BtnEnable = false;
            this.controller.Down();
            this.BtnEnable = true;
        }

        /// <summary>
        /// The close is not stopped here; only the controller is told to cancel.
        /// </summary>
        public override void Form_Closing(object sender, CancelEventArgs e)
        {
            this.controller.Cancel();
        }
    }
}
