/*
 * Hosts the add-device dialog. The constructor binds an AddDeviceViewModel built from this window
 * and the given controller. Through IAddDeviceNotice, that view model drives the window back: it
 * selects grid rows and opens owned modal windows for adding points, editing points and editing
 * the template. Each child dialog's result is returned as a bool.
 */
using PelriBex.NaviTiR.ViewModel.Ledger.Notice;
using System.Windows;
using PelriBex.NaviTiR.Base;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.NaviTiR.Controller.Ledger;
using PelriBex.NaviTiR.ViewModel.Ledger;
using System.Windows.Controls;

namespace PelriBex.NaviTiR.View.Ledger
{
    /// <summary>
    /// AddDeviceForm.xaml 的交互逻辑
    /// </summary>
    public partial class AddDeviceForm : BaseCustomWindow, IAddDeviceNotice, IBaseNotice
    {
        public AddDeviceForm(DeviceBaseController controller)
        {
            this.InitializeComponent();
        
            // The view model keeps this window as its notice target, and its handler is subscribed
            // to Closing so it runs whenever the window starts to close.
            AddDeviceViewModel vm = new AddDeviceViewModel(this, controller);
            this.DataContext = vm;
            this.Closing += vm.AddDeviceForm_Closing;
        }

        public void SelectGrid(int rowIndex)
        {
            // An index at or past the row count leaves the current selection unchanged.
            if(dataGridView.Items.Count > rowIndex)
            {
                dataGridView.SelectedItem = dataGridView.Items[rowIndex];
            }
        }
        
        public bool ShowAddTestPointForm(TestPointAddBaseController controller)
        {
            var window = new AddPointForm(controller);
            window.Owner = this;
            return window.ShowDialog() == true;
        }

        public bool ShowEditTemplateForm(PointTemplateLocalController controller)
        {
            var editor = new View.Ledger.DeviceTemplateForm(controller);
            editor.Owner = this;
            return editor.ShowDialog().Value;
        }

        public bool ShowEditTestPointForm(PointEditController controller)
        {
            var editor = new View.Ledger.EditPointForm(controller);
            editor.Owner = this;
            return editor.ShowDialog() == true;
        }
    }
}
