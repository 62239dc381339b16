/*
 * Lists device templates in a grid bound to a DeviceTemplateListViewModel. Editing a template
 * opens a modal DeviceTemplateForm owned by this window, and its result goes back to the view
 * model.
 */
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.TypeConverter;
using PelriBex.NaviTiR.Controller.Ledger;
using PelriBex.NaviTiR.Utils;
using PelriBex.NaviTiR.ViewModel.Ledger;
using PelriBex.NaviTiR.ViewModel.Ledger.Notice;
using PelriBex.Navitir.BaseUIV2.GridView;
using System.Windows;

namespace PelriBex.NaviTiR.View.Ledger
{
    /// <summary>
    /// DeviceTemplateListForm.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceTemplateListForm : BaseCustomWindow,IDeviceTemplateListNotice
    {
        public DeviceTemplateListForm(DeviceTemplateListController controller)
        {
            InitializeComponent();
            EnableAutoResize = true;
            DataContext = new DeviceTemplateListViewModel(this, controller);
            GridViewInitial viewInitial = new GridViewInitial(dgvDevices);
        }

        #region IDeviceTemplateListNotice Members

        public bool ShowEditTemplateForm(PointTemplateController controller)
        {
            Window frm = new DeviceTemplateForm(controller);
            frm.Owner = this;
            // The call blocks until the editor closes, and .Value turns its nullable result into
            // the bool that the notice interface returns.
            return frm.ShowDialog().Value;
        }

        #endregion
    }
}
