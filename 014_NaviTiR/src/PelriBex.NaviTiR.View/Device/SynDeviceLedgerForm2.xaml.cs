/*
 * Backs the ledger sync window, which can be opened with either of two controller types. Both
 * constructors enable window dragging, build the controls, create a view model with the controller
 * and this window as its notice target, route the window's Closing event to the view model and
 * bind it as data context. SynComplate is the callback the view model uses to report the outcome
 * and close.
 */
using System.Windows;
using System.Windows.Controls;
using PelriBex.Navitir.Controller.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using PelriBex.NaviTiR.ViewModel.Device;
using PelriBex.NaviTiR.View.Device;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.View.Device {
    /// <summary>
    /// 同步设备台账窗口
    /// </summary>
    public partial class SynDeviceLedgerForm2 : BaseCustomWindow, ISynLedgerNotice {

        /// <summary>
        /// 初始化窗体
        /// </summary>
        /// <param name="controller"></param>
        public SynDeviceLedgerForm2(SynDeviceLedgerBaseController controller) {
            DrowMoveEnable = true;
            InitializeComponent();
            SynLedgerViewModel viewModel = new SynLedgerViewModel(controller, this);
            this.Closing += viewModel.Form_Closing;
            this.DataContext = viewModel;
        }

        /// <summary>
        /// 初始化窗体：台账上传到云端、从云端下载
        /// </summary>
        /// <param name="controller"></param>
        public SynDeviceLedgerForm2(PelriBex.Navitir.Controller.Ledger.SynLedgerBaseController controller) {
            DrowMoveEnable = true;
            InitializeComponent();
            SynLedgerViewModel viewModel = new SynLedgerViewModel(controller, this);
            this.Closing += viewModel.Form_Closing;
            this.DataContext = viewModel;
        }

        public void SynComplate(string message) {
            ShowInformation(message);
            // The message is shown first so the user sees the result before the window closes with
            // a true result.
            this.CloseWindow(true);
        }

    }
}
