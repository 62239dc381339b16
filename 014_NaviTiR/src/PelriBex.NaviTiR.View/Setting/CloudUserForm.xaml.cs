/*
 * Cloud account window that acts as its own notice. The view model opens the login dialog through
 * ShowCloudLoginForm, which returns true only for a DialogResult of true.
 */
using PelriBex.NaviTiR.ViewModel.Setting;
using PelriBex.NaviTiR.ViewModel.Setting.Notice;

namespace PelriBex.NaviTiR.View.Setting
{
    /// <summary>
    /// CloudUserForm.xaml 的交互逻辑：云账户信息，登录、退出登录
    /// </summary>
    public partial class CloudUserForm : BaseCustomWindow, ICloudUserNotice
    {
        public CloudUserForm()
        {
            InitializeComponent();
            this.DataContext = new CloudUserViewModel(this);
        }

        public bool ShowCloudLoginForm()
        {
            var form = new CloudLoginForm();
            form.Owner = this;
            return form.ShowDialog() == true;
        }
    }
}
