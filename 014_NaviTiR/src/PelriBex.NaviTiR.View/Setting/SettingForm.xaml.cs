/*
 * Settings page placed inside a host window. It keeps that window in both PWindow and Tag, and
 * opens each of its dialogs modally with Tag as the owner. The user, cloud user, API service and
 * app management dialogs all go through ShowSettingDialog.
 */
using System.Windows;
using System.Windows.Controls;

using PelriBex.NaviTiR.Utils;
using PelriBex.NaviTiR.ViewModel;
using PelriBex.NaviTiR.ViewModel.Setting;
using PelriBex.NaviTiR.ViewModel.Setting.Notice;

namespace PelriBex.NaviTiR.View.Setting
{
    /// <summary>
    /// SettingForm.xaml 的交互逻辑
    /// </summary>
    public partial class SettingForm : BaseUserControl, ISettingNotice
    {
        public SettingForm(Window window)
        {
            this.InitializeComponent();
            this.DataContext = new SettingViewModel(this);
            this.PWindow= window;
            // The dialog code reads Tag back with "as Window", so a Tag that is not a Window gives
            // dialogs a null owner.
            this.Tag = window;
        }

        /// <summary>
        /// The OTA form also receives the host window as its own Tag.
        /// </summary>
        public void OpenOTAForm()
        {
            OTAForm dl = new OTAForm();
            dl.Owner = this.Tag as Window;
            dl.Tag = this.Tag as Window;
            dl.ShowDialog();
        }

        public void OpenUserManagerForm()
        {
            ShowSettingDialog(new UserManagerForm());
        }

        public void OpenCloudUserForm()
        {
            ShowSettingDialog(new CloudUserForm());
        }

        public void OpenAPIServiceForm()
        {
            ShowSettingDialog(new APIServiceForm());
        }

        public void OpenAppManageForm()
        {
            ShowSettingDialog(new AppManageForm());
        }

        /// <summary>
        /// Sets the host window as owner and blocks until the dialog closes; the result is not
        /// used.
        /// </summary>
        private void ShowSettingDialog(Window dl)
        {
            dl.Owner = this.Tag as Window;
            dl.ShowDialog();
        }
    }
}
