/*
 * Cloud ledger window whose view model is built from this window alone.
 */
using PelriBex.NaviTiR.ViewModel.Ledger;

namespace PelriBex.NaviTiR.View.Ledger
{
    /// <summary>
    /// LedgerCloudForm.xaml 的交互逻辑：云端台账（由本地台账管理打开）
    /// </summary>
    public partial class LedgerCloudForm : BaseCustomWindow
    {
        public LedgerCloudForm()
        {
            InitializeComponent();
            DataContext = new LedgerCloudViewModel(this);
        }
    }
}
