/*
 * Window for editing a point. The constructor builds the XAML content and binds an
 * EditPointViewModel that gets the PointEditController and this window, so all editing logic lives
 * in that view model.
 */
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.TypeConverter;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Controller.Ledger;
using PelriBex.NaviTiR.ViewModel.Ledger;

namespace PelriBex.NaviTiR.View.Ledger
{
    /// <summary>
    /// EditPointForm.xaml 的交互逻辑
    /// </summary>
    public partial class EditPointForm : BaseCustomWindow
    {
        public EditPointForm(PointEditController controller)
        {
            InitializeComponent();
            DataContext = new EditPointViewModel(controller, this);

        }
    }
}
