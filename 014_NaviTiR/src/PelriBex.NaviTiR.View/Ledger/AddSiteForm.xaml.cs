/*
 * Window for adding a site; it binds an AddSiteViewModel over the given controller and this
 * window.
 */
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.NaviTiR.ViewModel.Ledger;

namespace PelriBex.NaviTiR.View.Ledger
{
    /// <summary>
    /// AddSiteForm.xaml 的交互逻辑
    /// </summary>
    public partial class AddSiteForm : BaseCustomWindow
    {
        public AddSiteForm(SiteBaseController controller)
        {
            InitializeComponent();
            DataContext = new AddSiteViewModel(controller, this);
        }
    }
}
