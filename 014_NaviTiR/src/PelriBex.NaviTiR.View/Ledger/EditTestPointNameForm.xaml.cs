/*
 * Window for renaming test points; it binds an EditTestPointNameViewModel over the controller and
 * this window.
 */
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.NaviTiR.ViewModel.Ledger;

namespace PelriBex.NaviTiR.View.Ledger
{
    /// <summary>
    /// EditTestPointNameForm.xaml 的交互逻辑
    /// </summary>
    public partial class EditTestPointNameForm : BaseCustomWindow
    {
        public EditTestPointNameForm(TestPointEditNameController controller)
        {
            InitializeComponent();
            DataContext = new EditTestPointNameViewModel(controller, this);
        }
    }
}
