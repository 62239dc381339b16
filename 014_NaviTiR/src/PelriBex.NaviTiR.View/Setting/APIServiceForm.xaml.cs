/*
 * Window for the local web service that acts as its own notice. The view model calls back to open
 * the app management dialog, which can open its add dialog at once, and the port dialog. Both are
 * modal and owned by this window.
 */
using PelriBex.NaviTiR.ViewModel.Setting;
using PelriBex.NaviTiR.ViewModel.Setting.Notice;

namespace PelriBex.NaviTiR.View.Setting
{
    /// <summary>
    /// APIServiceForm.xaml 的交互逻辑：本地Web服务（API服务和网站）的启动、停止、自动启动和地址列表
    /// </summary>
    public partial class APIServiceForm : BaseCustomWindow, IAPIServiceNotice
    {
        public APIServiceForm()
        {
            InitializeComponent();
            this.DataContext = new APIServiceViewModel(this);
        }

        public void ShowAppManageForm(bool autoOpenAddDialog)
        {
            var form = new AppManageForm(autoOpenAddDialog);
            form.Owner = this;
            form.ShowDialog();
        }

        /// <summary>
        /// Returns true only when the port dialog ends with DialogResult true; ShowAppManageForm
        /// ignores its dialog result.
        /// </summary>
        public bool ShowAPIServicePortForm()
        {
            var form = new APIServicePortForm();
            form.Owner = this;
            return form.ShowDialog() == true;
        }
    }
}
