/*
 * Backs the window that syncs daily device inspection records: the constructor enables dragging,
 * builds the controls, creates the view model with the controller and this window as notice
 * target, hands Closing to it and binds it as data context.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.NaviTiR.ViewModel.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using System.Windows;
using System.Windows.Controls;

namespace PelriBex.NaviTiR.View.Device
{
    /// <summary>
    /// SynInspectDataForm.xaml 的交互逻辑
    /// </summary>
    public partial class SynInspectDataForm : BaseCustomWindow, ISynInspectDataNotice
    {
        /// <summary>
        /// 同步设备当检记录窗口初始化工作
        /// </summary>
        /// <param name="controller"></param>
        public SynInspectDataForm(SynDeviceDailyBaseController controller)
        {
            DrowMoveEnable = true;
            InitializeComponent();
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
            // Shown before CloseWindow(true) so the result stays visible when the sync ends.
            ShowInformation(message);
            CloseWindow(true);
        }

    }
}
