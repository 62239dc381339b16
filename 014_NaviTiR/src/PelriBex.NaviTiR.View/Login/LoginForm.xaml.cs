/*
 * Shows the login dialog. LoginViewModel receives this window as its ILoginNotice, and
 * LoginSuccess ends the dialog with a true result, which OpenDialog reports to the caller.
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
    /// LoginForm.xaml 的交互逻辑
    /// </summary>
    public partial class LoginForm : BaseCustomWindow, ILoginNotice
    {
        public LoginForm()
        {
            InitializeComponent();

            // Attached after load, this handler starts DragMove on a left-button press so the
            // window can be dragged by its body.
            this.Loaded += (r, s) =>
            {
                this.MouseDown += (x, y) =>
                {
                    if(y.LeftButton == MouseButtonState.Pressed)
                    {
                        this.DragMove();
                    }
                };
            };

            this.DataContext = new LoginViewModel(this);
        }

        public static bool OpenDialog()
        {
            var form = new LoginForm();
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
            // Editing this text box empties the password box, so an entered password does not stay
            // after the text changes.
            this.cTxtPwd.Password = string.Empty;
        }

        public void LoginSuccess()
        {
            SetDialogResult(true);
        }
    }
}
