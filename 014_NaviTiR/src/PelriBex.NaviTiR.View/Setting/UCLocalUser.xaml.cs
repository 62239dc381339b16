/*
 * Local user panel that binds a LocalUserViewModel and opens the password change dialog from a
 * click handler.
 */
using PelriBex.NaviTiR.ViewModel.Setting;
using System.Windows;
using System.Windows.Controls;

namespace PelriBex.NaviTiR.View.Setting
{
    /// <summary>
    /// UCLocalUser.xaml 的交互逻辑：当前登录用户的信息，修改密码
    /// </summary>
    public partial class UCLocalUser : UserControl
    {
        public UCLocalUser()
        {
            InitializeComponent();
            this.DataContext = new LocalUserViewModel();
        }

        private void ChangePassword_Click(object sender, RoutedEventArgs e)
        {
            var form = new ChangePasswordForm();
            // Window.GetWindow finds the window that hosts this control, so the dialog stays modal
            // on top of it.
            form.Owner = Window.GetWindow(this);
            form.ShowDialog();
        }
    }
}
