/*
 * Ledger import window whose LedgerImportViewModel gets this window as its notice target and an
 * optional controller, which is null when omitted.
 */
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.NaviTiR.Controller.Ledger;
using PelriBex.NaviTiR.ViewModel.Ledger;
using PelriBex.NaviTiR.ViewModel.Ledger.Notice;
using System.Windows;

namespace PelriBex.NaviTiR.View.Ledger
{
    /// <summary>
    /// LedgerImportForm.xaml 的交互逻辑
    /// </summary>
    public partial class LedgerImportForm : BaseCustomWindow,ILedgerImportNotice
    {
        public LedgerImportForm(LedgerImportController ledgerImportController = null)
        {
            InitializeComponent();
            DataContext = new LedgerImportViewModel(this, ledgerImportController);
        }

        #region ILedgerImportNotice Members

        public void OpenAddLedgerForm(LedgerDetailBaseController controller)
        {
            Window frm = new AddLedgerForm(controller);
            frm.Owner = this;
            // Only a true result from the add-ledger dialog leads to CloseWindow(true) on this
            // window; a cancelled or null result leaves the import window open.
            if (frm.ShowDialog() == true)
            {
                CloseWindow(true);
            }
        }
        #endregion
    }
}
