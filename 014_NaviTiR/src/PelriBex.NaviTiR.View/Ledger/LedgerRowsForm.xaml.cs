/*
 * Row-by-row status window shared by ledger export, upload and download. Each constructor wraps
 * its controller in the matching LedgerRowsViewModel subclass and calls Bind. Bind loads the XAML,
 * hooks Form_Closing and sets the data context, so every constructor must go through it.
 */
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.NaviTiR.ViewModel.Ledger;

namespace PelriBex.NaviTiR.View.Ledger
{
    /// <summary>
    /// LedgerRowsForm.xaml 的交互逻辑：台账导出、上传到云端、从云端下载，逐行显示状态
    /// </summary>
    public partial class LedgerRowsForm : BaseCustomWindow
    {
        public LedgerRowsForm(LedgerExportController controller)
        {
            Bind(new LedgerExportViewModel(controller, this));
        }

        public LedgerRowsForm(LedgeUploadController controller)
        {
            Bind(new LedgerUpLoadViewModel(controller, this));
        }

        public LedgerRowsForm(LedgerDownloadController controller)
        {
            Bind(new LedgerDownLoadViewModel(controller, this));
        }

        private void Bind(LedgerRowsViewModel viewModel)
        {
            InitializeComponent();
            this.Closing += viewModel.Form_Closing;
            this.DataContext = viewModel;
        }
    }
}
