/*
 * Cloud login window; its view model is given only this window, and InspectionNotice and
 * CloudUserForm read its DialogResult.
 */
using PelriBex.NaviTiR.ViewModel.Setting;

namespace PelriBex.NaviTiR.View.Setting
{
    /// <summary>
    /// CloudLoginForm.xaml 的交互逻辑：登录云服务
    /// </summary>
    public partial class CloudLoginForm : BaseCustomWindow
    {
        public CloudLoginForm()
        {
            InitializeComponent();
            this.DataContext = new CloudLoginViewModel(this);
        }
    }
}
