/*
 * Backs the ledger export window. It shows the export-path row and adds a folder browser on top of
 * the row grid and Run button from LedgerRowsViewModel. The bound LedgerExportController fills the
 * rows through LedgerExportVOs and does the export. Closing the window sets a flag that IsSuspend
 * reports.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.NaviTiR.Base;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Ledger
{
    /// <summary>
    /// 导出台账
    /// </summary>
    public class LedgerExportViewModel : LedgerRowsViewModel, ILedgerExportViewModel
    {
        private LedgerExportController controller;
        private string exportPath;
        /// <summary>
        /// Set to true when the window closes and never reset, so one instance serves one export
        /// window.
        /// </summary>
        private bool suspend;

        public LedgerExportViewModel(LedgerExportController controller, IBaseNotice viewNotice)
        {
            this.controller = controller;
            this.controller.BindView(this);
            this.viewNotice = viewNotice;
            this.Title = LanguageUtil.GetLanguageStr("ResExportLedger");
            this.BtnText = LanguageUtil.GetLanguageStr("ResExportLedger");
            // Only this subclass turns on the path row, which the base class keeps collapsed.
            this.PathVisible = Visibility.Visible;
        }

        public List<LedgerExportVO> LedgerExportVOs
        {
            set { this.Rows = ToRows(value, a => a.ID, a => a.Name); }
        }

        public string ExportPath
        {
            get { return exportPath; }
            set
            {
                exportPath = value;
                OnPropertyChanged("ExportPath");
            }
        }

        public ICommand BrowseCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // The browser opens at the current ExportPath; a null or empty result, as on
                    // cancel, leaves the path unchanged.
                    string path = this.viewNotice.ShowFolderBrowserDialog(this.ExportPath, LanguageUtil.GetLanguageStr("ResExportLedger"));
                    if (!string.IsNullOrEmpty(path))
                    {
                        this.ExportPath = path;
                        // SavePath runs after ExportPath changes, so the new value is already in
                        // place when it is called.
                        this.controller.SavePath();
                    }
                });
            }
        }

        public bool IsSuspend()
        {
            return suspend;
        }

        protected override void Load()
        {
            this.controller.LoadData();
        }

        protected override void Run()
        {
            this.BtnEnable = false;
            // This runs on a thread-pool task started by RunCommand, and the button stays off
            // during the export.
            this.controller.ExportLedger();
            this.BtnEnable = true;
        }

        public override void Form_Closing(object sender, CancelEventArgs e)
        {
            // The close is not cancelled; only the suspend flag is raised for IsSuspend.
            this.suspend = true;
        }
    }
}
