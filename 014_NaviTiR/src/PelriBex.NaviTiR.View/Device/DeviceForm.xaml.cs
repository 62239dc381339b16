/*
 * Hosts the window for one device. It builds a DeviceViewModel from the given controller and a
 * DeviceFormNotice bound to this window, makes it the data context, and calls the view model's
 * Relase when the window closes.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.NaviTiR.ViewModel.Device;

namespace PelriBex.NaviTiR.View.Device
{
    /// <summary>
    /// DeviceForm.xaml 的交互逻辑：单台设备的台账（导入本地、导入设备）、任务、日常巡检
    /// </summary>
    public partial class DeviceForm : BaseCustomWindow
    {
        public DeviceForm(DeviceController controller)
        {
            InitializeComponent();
            DeviceViewModel viewModel = new DeviceViewModel(controller, new DeviceFormNotice(this, () => this));
            this.Closed += (sender, e) => viewModel.Relase();
            this.DataContext = viewModel;
        }
    }
}
