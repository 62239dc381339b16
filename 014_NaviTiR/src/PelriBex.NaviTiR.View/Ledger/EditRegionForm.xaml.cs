/*
 * Edit window shared by regions and bays. Both constructors build the same XAML and bind an
 * EditRegionViewModel; they differ only in whether it receives a RegionEditController or a
 * BayEditController, together with this window.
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
    /// EditRegionForm.xaml 的交互逻辑
    /// </summary>
    public partial class EditRegionForm : BaseCustomWindow
    {
        public EditRegionForm(RegionEditController controller)
        {
            InitializeComponent();
            DataContext = new EditRegionViewModel(controller, this);

        }

        public EditRegionForm(BayEditController controller)
        {
            InitializeComponent();
            DataContext = new EditRegionViewModel(controller, this);
        }
    }
}
