/*
 * Hosts the device ledger sync window and is set up the same way as the daily form. The
 * constructor builds a SynLedgerViewModel from the given controller and this window, makes it the
 * data context and hands it the Closing event. When called through ISynLedgerNotice, SynComplate
 * shows the message and closes the window.
 */
using PelriBex.Navitir.BaseUIV2.GridView;
using PelriBex.Navitir.Controller.Device;
using PelriBex.NaviTiR.ViewModel.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using NORVAVAN.PdmIR.Application.Settings.ValObject;
using System.Windows;
using System.Windows.Controls;

namespace PelriBex.NaviTiR.View.Device
{
    /// <summary>
    /// 同步设备台账列表窗口 - 设备待选窗体
    /// </summary>
    public partial class SynDeviceLedgerForm : BaseCustomWindow, ISynLedgerNotice
    {
        /// <summary>
        /// 初始化窗体
        /// </summary>
        /// <param name="controller"></param>
        public SynDeviceLedgerForm(SynDeviceLedgerBaseController controller)
        {
            InitializeComponent();
            EnableAutoResize = true;
            SynLedgerViewModel viewModel = new SynLedgerViewModel(controller, this);
            this.Closing += viewModel.Form_Closing;
            this.DataContext = viewModel;
        }

        /// <summary>
        /// This is the ISynLedgerNotice member, reached through the window that the constructor
        /// handed to the view model.
        /// </summary>
        public void SynComplate(string message)
        {
            ShowInformation(message);
            this.CloseWindow(true);
        }

    }
}
