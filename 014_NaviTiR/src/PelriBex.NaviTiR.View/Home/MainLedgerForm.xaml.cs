/*
 * Statistics window for one ledger; it binds a MainLedgerViewModel built from the controller and
 * this window.
 */
using PelriBex.Navitir.Controller.Main;
using PelriBex.NaviTiR.ViewModel.Home;

namespace PelriBex.NaviTiR.View.Home
{
    /// <summary>
    /// MainLedgerForm.xaml 的交互逻辑：首页中打开的单个台账统计
    /// </summary>
    public partial class MainLedgerForm : BaseCustomWindow
    {
        public MainLedgerForm(MainLedgerController controller)
        {
            InitializeComponent();
            DataContext = new MainLedgerViewModel(controller, this);
        }
    }
}
