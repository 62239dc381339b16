/*
 * Shows the dialog for registering the super user. RegisterSuperUserViewModel holds the logic, is
 * kept in a field, and gets this window as its notice target. OpenDialog returns true only when
 * the dialog ends with a true result.
 */
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.View;
using PelriBex.NaviTiR.ViewModel.Login;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PelriBex.NaviTiR.View.Login
{
    /// <summary>
    /// RegisterSuperUserForm.xaml 的交互逻辑
    /// </summary>
    public partial class RegisterSuperUserForm : BaseCustomWindow, IRegisterSuperUserNotice, IBaseNotice
    {
        private RegisterSuperUserViewModel viewModel;

        public RegisterSuperUserForm()
        {
            InitializeComponent();

            // Once the window has loaded, a left-button press on it starts DragMove so the window
            // can be moved by its body.
            this.Loaded += (r, s) =>
            {
                this.MouseDown += (x, y) =>
                {
                    if (y.LeftButton == MouseButtonState.Pressed)
                    {
                        this.DragMove();
                    }
                };
            };

            this.viewModel = new RegisterSuperUserViewModel(this);
            this.DataContext = this.viewModel;
        }

        public static bool OpenDialog()
        {
            var form = new RegisterSuperUserForm();
            if (form.ShowDialog() == true)
            {
                return true;
            }
            return false;
        }

        private void OnlyImageButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void CTextBox_TextValueChanged(object sender, EventArgs e)
        {
            // Editing this text box clears both password boxes, so the password and its repeat
            // must be entered again.
            this.cTxtPwd.Password = string.Empty;
            this.tbNewPassword2.Password = string.Empty;
        }

        private void tbNewPassword2_TailIconClick(object sender, EventArgs e)
        {
            // Clicking the tail icon of the repeat-password box submits the registration directly
            // through the view model.
            this.viewModel.Register();
        }
    }
}
