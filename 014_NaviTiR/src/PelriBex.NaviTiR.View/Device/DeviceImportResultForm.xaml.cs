/*
 * Shows the outcome of a device import in a window. The constructor builds the XAML content, turns
 * on automatic resizing and binds a DeviceResultViewModel that wraps the given controller, so
 * everything displayed comes through that view model.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.TypeConverter;
using PelriBex.NaviTiR.Controller.Device;
using PelriBex.NaviTiR.Controller.Ledger;
using PelriBex.NaviTiR.ViewModel.Device;
using System.Windows;

namespace PelriBex.NaviTiR.View.Device
{
    /// <summary>
    /// 器件导入结果界面
    /// </summary>
    public partial class DeviceImportResultForm : BaseCustomWindow
    {
        public DeviceImportResultForm(DeviceImportResultController controller)
        {
            InitializeComponent();
            EnableAutoResize = true;
            DataContext = new DeviceResultViewModel(controller);
        }
    } 
}
