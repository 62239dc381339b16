/*
 * Hosts the add-test-point dialog. The window only binds an AddPointViewModel created from the
 * given controller and this window, so all of its behaviour lives in that view model.
 */
using PelriBex.NaviTiR.ViewModel.Ledger;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace PelriBex.NaviTiR.View.Ledger
{
    /// <summary>
    /// AddPointForm.xaml 的交互逻辑
    /// </summary>
    public partial class AddPointForm : BaseCustomWindow
    {
        public AddPointForm(PelriBex.Navitir.Controller.Ledger.TestPointAddBaseController controller)
        {
            this.InitializeComponent();
            this.DataContext = new AddPointViewModel(controller, this);
        }


    }
}
