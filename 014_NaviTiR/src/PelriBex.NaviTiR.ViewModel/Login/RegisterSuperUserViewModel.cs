/*
 * Collects a new super user's name, password, repeated password and remember flag for binding, and
 * hands registration to a RegisterSuperUserController built over this instance. The view binds to
 * the properties ending in UI, which raise change notices. UserName, Password, Password2 and
 * RememberPassword are plain get-only reads of the same values. LoginCommand runs Register, which
 * forwards to the controller. Outcomes come back through ShowErrorMessage, or through Succeed,
 * which sets the dialog result to true.
 */
using PelriBex.Navitir.Controller.ViewModel.User;

namespace PelriBex.NaviTiR.ViewModel.Login
{
    using System.Windows.Input;
    using PelriBex.NaviTiR.Base;
    using PelriBex.Navitir.Controller.User;

    public class RegisterSuperUserViewModel : BaseViewModel, IRegisterSuperUserViewModel
    {
        RegisterSuperUserController controller;

        private IRegisterSuperUserNotice viewNotice;
        public RegisterSuperUserViewModel(IRegisterSuperUserNotice viewNotice)
        {
            this.viewNotice = viewNotice;
            // Constructing the controller with this instance lets it read the get-only properties
            // and report back through the methods below.
            controller = new RegisterSuperUserController(this);
        }


        public string UserName
        {
            get { return UserNameUI; }
        }

        public string Password
        {
            get { return PasswordUI; }
        }

        public string Password2
        {
            get
            {
                return Password2UI;
            }
        }

        public bool RememberPassword
        {
            get { return RemenberPasswordUI; }
        }

        #region UI绑定

        /// <summary>
        /// The user name starts as null. The two password fields below start as empty strings, so
        /// reading them before any input gives "" rather than null.
        /// </summary>
        string userName;
        public string UserNameUI
        {
            get { return userName; }
            set
            {
                userName = value;
                OnPropertyChanged("UserNameUI");
            }
        }

        private string password = string.Empty;
        public string PasswordUI
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
                OnPropertyChanged("PasswordUI");
            }
        }

        private string password2 = string.Empty;
        public string Password2UI
        {
            get
            {
                return password2;
            }
            set
            {
                password2 = value;
                OnPropertyChanged("Password2UI");
            }
        }

        private bool remenberPassword;
        public bool RemenberPasswordUI
        {
            get
            {
                return remenberPassword;
            }
            set
            {
                remenberPassword = value;
                OnPropertyChanged("RemenberPasswordUI");
            }
        }

        /// <summary>
        /// Holds the password-visibility state. Only visibCommand sets it from code.
        /// </summary>
        private bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
        #endregion

        #region Command事件封装


        //登录
        public ICommand LoginCommand
        {
            get
            {
                return new DelegateCommand((obj) => { Register(); });
            }
        }

        /// <summary>
        /// 是否密码可见
        /// </summary>
        public ICommand visibCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // The command parameter must be a boxed bool. A null parameter throws
                    // NullReferenceException and any other type throws InvalidCastException.
                    this.IsChecked = (bool)obj;
                });
            }
        }

        #endregion

        #region 方法
        /// <summary>
        /// 认证
        /// </summary>
        public void Register()
        {
            // This class does not check that the two passwords match before forwarding.
            controller.Register();
        }

        /// <summary>
        /// 失败时显示信息
        /// </summary>
        /// <param name="messagge"></param>
        public void ShowErrorMessage(string messagge)
        {
            this.viewNotice.ShowError(messagge);
        }

        /// <summary>
        /// 成功后的操作
        /// </summary>
        public void Succeed()
        {
            viewNotice.SetDialogResult(true);
        }
        #endregion
    }
}
