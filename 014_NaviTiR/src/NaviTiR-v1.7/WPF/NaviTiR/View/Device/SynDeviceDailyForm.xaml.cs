/*
 * Hosts the window for syncing device daily-inspection data. The constructor passes the given
 * controller and this window to a new SynDeviceDailyViewModel, makes that view model the data
 * context and sends the window's Closing event to it. SynComplate is the ISynInspectDataNotice
 * callback: it shows the message and then closes the window.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Types;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.ViewModel.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using System.Windows;
using System.Windows.Controls;

namespace PelriBex.NaviTiR.View.Device
{
    /// <summary>
    /// 同步设备当检窗体
    /// </summary>
    public partial class SynDeviceDailyForm : BaseCustomWindow, ISynInspectDataNotice
    {
        /// <summary>
        /// 窗体初始化方法
        /// </summary>
        /// <param name="controller"></param>
        public SynDeviceDailyForm(SynDeviceDailyBaseController controller)
        {
            InitializeComponent();
            EnableAutoResize = true;
            // The view model gets this window as its ISynInspectDataNotice, so it can reach
            // SynComplate.
            SynDeviceDailyViewModel viewModel = new SynDeviceDailyViewModel(controller, this);
            this.Closing += viewModel.Form_Closing;
            this.DataContext = viewModel;
        }

        /// <summary>
        /// 通知窗口同步完成
        /// </summary>
        /// <param name="message"></param>
        public void SynComplate(string message)
        {
            ShowInformation(message);
            CloseWindow(true);
        }
    }
}
