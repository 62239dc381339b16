/*
 * Upload or download window that cancels any attempt to close it while the view model's BtnEnable
 * is false.
 */
using PelriBex.NaviTiR.ViewModel.Inspection;

namespace PelriBex.NaviTiR.View.Inspection
{
    /// <summary>
    /// TransferForm.xaml 的交互逻辑：任务、日常巡检的上传与下载
    /// </summary>
    public partial class TransferForm : BaseCustomWindow
    {
        public TransferForm(TransferViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            this.Closing += (sender, e) => e.Cancel = !viewModel.BtnEnable;
        }
    }
}
