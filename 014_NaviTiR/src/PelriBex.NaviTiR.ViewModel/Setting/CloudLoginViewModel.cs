/*
 * Cloud login dialog view model holding the domain, user name, password and remember flag. A
 * CloudLoginController built around this instance fills these through the UserVO setter and
 * performs login and registration. It reports back through OnSuccessed, OnFailed or
 * OpenRegisterForm, and a successful login closes the window with a true result.
 */
using PelriBex.Navitir.Controller.Login;
using PelriBex.Navitir.Controller.ViewModel.Login;
using PelriBex.Navitir.Controller.VO.Login;
using PelriBex.NaviTiR.Base;
using System.Diagnostics;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Setting
{
    /// <summary>
    /// 云登录窗口视图模型
    /// </summary>
    public class CloudLoginViewModel : BaseViewModel, ICloudLoginViewModel
    {
        private CloudLoginController controller;
        private IBaseNotice viewNotice;

        public CloudLoginViewModel(IBaseNotice viewNotice)
        {
            this.viewNotice = viewNotice;
            controller = new CloudLoginController(this);
        }

        /// <summary>
        /// These fields start as empty strings rather than null, so they hold empty values before
        /// any load.
        /// </summary>
        private string domain = "";
        public string Domain
        {
            get { return domain; }
            set
            {
                domain = value;
                OnPropertyChanged("Domain");
            }
        }

        private string userName = "";
        public string UserName
        {
            get { return userName; }
            set
            {
                userName = value;
                OnPropertyChanged("UserName");
            }
        }

        private string password = "";
        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                OnPropertyChanged("Password");
            }
        }

        private bool rememberPassword;
        public bool RememberPassword
        {
            get { return rememberPassword; }
            set
            {
                rememberPassword = value;
                OnPropertyChanged("RememberPassword");
            }
        }

        /// <summary>
        /// This property is write-only and copies the four fields of the VO into the bound
        /// properties, each raising its own notification; a null VO throws.
        /// </summary>
        public CloudUserVO UserVO
        {
            set
            {
                this.Domain = value.Domain;
                this.UserName = value.UserName;
                this.Password = value.Password;
                this.RememberPassword = value.RememberPassword;
            }
        }

        public ICommand LoadCommand
        {
            get { return new DelegateCommand(obj => controller.LoadData()); }
        }

        public ICommand LoginCommand
        {
            get { return new DelegateCommand(obj => controller.Login()); }
        }

        public ICommand RegisterCommand
        {
            get { return new DelegateCommand(obj => controller.Register()); }
        }

        public void OnSuccessed()
        {
            // The true result lets the opener tell a successful login from a plain close.
            viewNotice.CloseWindow(true);
        }

        public void OnFailed(string message)
        {
            viewNotice.ShowError(message);
        }

        /// <summary>
        /// The URL from the controller is passed to Process.Start as given, and a failure to launch
        /// surfaces as an exception from that call.
        /// </summary>
        public void OpenRegisterForm(string url)
        {
            Process.Start(url);
        }
    }
}
