/*
 * A shared window for device row lists. The caller supplies a factory, and the window calls it
 * with a DeviceFormNotice bound to itself, so the view model's dialogs and messages belong to this
 * window rather than to the caller's. The model is released on close.
 */
using PelriBex.NaviTiR.ViewModel.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using System;
using System.Windows;

namespace PelriBex.NaviTiR.View.Device
{
    /// <summary>
    /// DeviceRowsForm.xaml 的交互逻辑：本地台账导入设备、同步设备任务、从多台设备导入台账/任务/日常巡检
    /// </summary>
    public partial class DeviceRowsForm : BaseCustomWindow
    {
        public DeviceRowsForm(Func<IDeviceFormNotice, DeviceRowsViewModel> viewModel)
        {
            InitializeComponent();
            DeviceRowsViewModel model = viewModel(new DeviceFormNotice(this, () => this));
            this.Closed += (sender, e) => model.Release();
            this.DataContext = model;
        }
    }
}
