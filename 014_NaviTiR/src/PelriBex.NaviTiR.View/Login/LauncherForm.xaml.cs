/*
 * Startup window that answers its LauncherViewModel through the ILauncherNotice methods. On
 * success it stores itself in LauncherFmVar.window and hides. On error it shows the message and
 * closes. It can also host the update dialog modally.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Timers;
using PelriBex.NaviTiR.ViewModel.Login;
using PelriBex.NaviTiR.ViewModel.Login.Notice;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Utils;

namespace PelriBex.NaviTiR.View.Login
{
    /// <summary>
    /// LauncherForm.xaml 的交互逻辑
    /// </summary>
    public partial class LauncherForm : BaseCustomWindow, ILauncherNotice
    {
        public bool IsComplated { get; set; }
        public LauncherForm()
        {
            this.InitializeComponent();
            this.DataContext = new LauncherViewModel(this);
        }

        /// <summary>
        /// The window is only hidden, not closed. The Hide call goes through Execute.OnUIThread, so
        /// it runs on the UI thread whichever thread calls LoadSuccess.
        /// </summary>
        public void LoadSuccess()
        {
            LauncherFmVar.window = this;
            IsComplated = true;
            Execute.OnUIThread(() =>
            {
                this.Hide();
            });
        }

        public void ShowErrorMsg(string message)
        {
            this.ShowError(message);
            CloseWindow(true);
        }

        /// <summary>
        /// While the OTA dialog is open this window is transparent and off the taskbar. It comes
        /// back only when the dialog result is not true. The method returns true only for a true
        /// result, and false or null gives false.
        /// </summary>
        public bool ShowUpdateDialog()
        {
            this.Opacity = 0;
            this.ShowInTaskbar = false;
            Window dl = new Setting.OTAForm();
            dl.Owner = this;
            var b = dl.ShowDialog();
            if (b != true)
            {
                this.Opacity = 1;
                this.ShowInTaskbar = true;
            }
            return b == true;
        }
    }
}
