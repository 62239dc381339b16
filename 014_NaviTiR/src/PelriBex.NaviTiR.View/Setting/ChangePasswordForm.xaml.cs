/*
 * Password change window; its view model is given only this window.
 */
using PelriBex.NaviTiR.ViewModel.Setting;

namespace PelriBex.NaviTiR.View.Setting
{
    /// <summary>
    /// ChangePasswordForm.xaml 的交互逻辑：修改当前用户的密码
    /// </summary>
    public partial class ChangePasswordForm : BaseCustomWindow
    {
        public ChangePasswordForm()
        {
            InitializeComponent();
            this.DataContext = new ChangePasswordViewModel(this);
        }
    }
}
