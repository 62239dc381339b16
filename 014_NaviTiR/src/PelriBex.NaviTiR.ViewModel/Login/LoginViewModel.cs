/*
 * Holds the login form's user name, password and remember-password flag for binding. A
 * LoginController, created over this instance, loads and submits those values. The form is
 * exchanged as a LoginVO: reading the property packs the three fields into a new object, and
 * assigning one unpacks it. Outcomes come back through OnSuccessed, which sets the dialog result
 * to true, or through OnFailed and ShowMessage, which show error or information text.
 */
namespace PelriBex.NaviTiR.ViewModel.Login
{
    using System.Windows;
    using System.Windows.Input;
    using PelriBex.NaviTiR.Base;
    using PelriBex.Navitir.Controller.Login;
    using PelriBex.Navitir.Controller.VO.Login;
    using PelriBex.Navitir.Controller.ViewModel.Login;

    public class LoginViewModel : BaseViewModel, ILoginViewModel
    {
        LoginController controller;
        private IBaseNotice viewNotice;
        public LoginViewModel(IBaseNotice viewNotice)
        {
            this.viewNotice = viewNotice;
            // The controller receives this instance at construction, so it is ready before
            // LoadCommand or LoginCommand runs.
            controller = new LoginController(this);
        }

        //Controller数据传入传出对应的VO
        public LoginVO LoginVO
        {
            get 
            {
                // A new object is made on each read, so later edits in the form do not change a
                // LoginVO already handed out.
                LoginVO loginVO = new LoginVO();
                loginVO.UserName = UserName;
                loginVO.Password = Password;
                loginVO.RememberPassword = RememberPassword;
                return loginVO;
                
            }
            set 
            {
                // The value must not be null. Each field is set through its property so that the
                // bound controls receive change notices.
                this.UserName = value.UserName;
                this.Password = value.Password;
                this.RememberPassword = value.RememberPassword;
            }
        }

        #region UI绑定

        string userName;
        public string UserName
        {
            get { return userName; }
            set
            {
                userName = value;
                OnPropertyChanged("UserName");
            }
        }

        public string password;
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
                OnPropertyChanged("Password");
            }
        }

        public bool rememberPassword;
        public bool RememberPassword
        {
            get
            {
                return rememberPassword;
            }
            set
            {
                rememberPassword = value;
                OnPropertyChanged("RememberPassword");
            }
        }

        #endregion

        #region Command事件封装


        //窗口加载时
        public ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand((obj) => { controller.LoadData(); });
            }
        }

        //登录
        public ICommand LoginCommand
        {
            get
            {
                return new DelegateCommand((obj) => { controller.Login(); });
            }
        }

        public void OnSuccessed()
        {
            // Success only sets the dialog result. No message is shown.
            viewNotice.SetDialogResult(true);
        }

        public void OnFailed(string message)
        {
            viewNotice.ShowError(message);
        }

        public void ShowMessage(string message)
        {
            viewNotice.ShowInformation(message);
        }
        #endregion



    }
}
