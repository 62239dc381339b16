/*
 * Cloud account window view model showing the domain, user code, due date, company and capacity
 * figures. A CloudUserController built around this instance fills these values and performs
 * logout, and it can ask the user through AskOKCancel. The login button does not go through the
 * controller; it opens the cloud login dialog through ICloudUserNotice. IsLogin drives both
 * IsLogin and IsLogout for the view.
 */
using PelriBex.Navitir.Controller.User;
using PelriBex.Navitir.Controller.ViewModel.User;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.ViewModel.Setting.Notice;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Setting
{
    /// <summary>
    /// 云账户窗口视图模型
    /// </summary>
    public class CloudUserViewModel : BaseViewModel, ICloudUserViewModel
    {
        private CloudUserController controller;
        private ICloudUserNotice viewNotice;

        public CloudUserViewModel(ICloudUserNotice viewNotice)
        {
            this.viewNotice = viewNotice;
            controller = new CloudUserController(this);
        }

        private string domain;
        public string Domain
        {
            get { return domain; }
            set
            {
                domain = value;
                OnPropertyChanged("Domain");
            }
        }

        private string userCode;
        public string UserCode
        {
            get { return userCode; }
            set
            {
                userCode = value;
                OnPropertyChanged("UserCode");
            }
        }

        private string dueDate;
        public string DueDate
        {
            get { return dueDate; }
            set
            {
                dueDate = value;
                OnPropertyChanged("DueDate");
            }
        }

        private string companyName;
        public string CompanyName
        {
            get { return companyName; }
            set
            {
                companyName = value;
                OnPropertyChanged("CompanyName");
            }
        }

        private string capacity;
        public string Capacity
        {
            get { return capacity; }
            set
            {
                capacity = value;
                OnPropertyChanged("Capacity");
            }
        }

        private string capacityPoint;
        public string CapacityPoint
        {
            get { return capacityPoint; }
            set
            {
                capacityPoint = value;
                OnPropertyChanged("CapacityPoint");
            }
        }

        /// <summary>
        /// Capacity and CapacityPoint are strings, while PbCapacity is the only integer capacity
        /// value here.
        /// </summary>
        private int pbCapacity;
        public int PbCapacity
        {
            get { return pbCapacity; }
            set
            {
                pbCapacity = value;
                OnPropertyChanged("PbCapacity");
            }
        }

        private bool isLogin;
        public bool IsLogin
        {
            get { return isLogin; }
            set
            {
                isLogin = value;
                OnPropertyChanged("IsLogin");
                // IsLogout is computed from isLogin and has no setter, so its change is announced
                // here too.
                OnPropertyChanged("IsLogout");
            }
        }

        /// <summary>
        /// 未登录（显示登录按钮）
        /// </summary>
        public bool IsLogout
        {
            get { return !isLogin; }
        }

        public ICommand LoadCommand
        {
            get { return new DelegateCommand(obj => controller.LoadData()); }
        }

        public ICommand LoginCommand
        {
            // The login dialog's bool result is not used, so this command triggers no reload after
            // the dialog closes.
            get { return new DelegateCommand(obj => viewNotice.ShowCloudLoginForm()); }
        }

        public ICommand LogoutCommand
        {
            get { return new DelegateCommand(obj => controller.Logout()); }
        }

        public bool AskOKCancel(string content)
        {
            // Returns true only when OK is chosen.
            return viewNotice.ShowQuestion(content, MessageBoxButtonType.OKCancel) == MessageBoxResult.OK;
        }
    }
}
