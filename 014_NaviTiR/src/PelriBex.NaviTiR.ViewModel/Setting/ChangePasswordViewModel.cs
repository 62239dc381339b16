/*
 * Change-password dialog view model holding the old password and two entries of the new one.
 * SaveCommand hands the work to a ChangePasswordController built around this instance, which
 * answers through SaveSuccessed, SaveFailed or PasswordError. Only success closes the window, and
 * it does so with a true result, while the other two show an error and leave the dialog open.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.User;
using PelriBex.Navitir.Controller.ViewModel.User;
using PelriBex.NaviTiR.Base;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Setting
{
    /// <summary>
    /// 修改密码窗口视图模型
    /// </summary>
    public class ChangePasswordViewModel : BaseViewModel, IChangePasswordViewModel
    {
        private ChangePasswordController controller;
        private IBaseNotice viewNotice;

        public ChangePasswordViewModel(IBaseNotice viewNotice)
        {
            this.viewNotice = viewNotice;
            // The notice is set before the controller is built, so callbacks from the controller
            // can reach the window.
            controller = new ChangePasswordController(this);
        }

        private string oldPassword;
        public string OldPassword
        {
            get { return oldPassword; }
            set
            {
                oldPassword = value;
                OnPropertyChanged("OldPassword");
            }
        }

        private string newPassword;
        public string NewPassword
        {
            get { return newPassword; }
            set
            {
                newPassword = value;
                OnPropertyChanged("NewPassword");
            }
        }

        private string newPassword1;
        public string NewPassword1
        {
            get { return newPassword1; }
            set
            {
                newPassword1 = value;
                OnPropertyChanged("NewPassword1");
            }
        }

        public ICommand SaveCommand
        {
            // The check of the entries and the save happen in the controller, not in this class.
            get { return new DelegateCommand(obj => controller.ChangePassword()); }
        }

        public ICommand CancelCommand
        {
            get { return new DelegateCommand(obj => viewNotice.CloseWindow()); }
        }

        public void SaveSuccessed()
        {
            viewNotice.CloseWindow(true);
        }

        public void SaveFailed(string message)
        {
            viewNotice.ShowError(message);
        }

        public void PasswordError()
        {
            // The message text comes from the localized resource key ResPswError, so wording
            // changes belong in the language resources.
            viewNotice.ShowError(LanguageUtil.GetLanguageStr("ResPswError"));
        }
    }
}
