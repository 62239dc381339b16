/*
 * Window for adding equipment. It binds an AddEquipmentViewModel over the controller and this
 * window, and forwards window closing to the view model's Form_Closing.
 */
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.NaviTiR.ViewModel.Ledger;

namespace PelriBex.NaviTiR.View.Ledger
{
    /// <summary>
    /// AddEquipmentForm.xaml 的交互逻辑
    /// </summary>
    public partial class AddEquipmentForm : BaseCustomWindow
    {
        public AddEquipmentForm(EquipmentBaseController controller)
        {
            InitializeComponent();
            var viewModel = new AddEquipmentViewModel(controller, this);
            this.Closing += viewModel.Form_Closing;
            DataContext = viewModel;
        }
    }
}
