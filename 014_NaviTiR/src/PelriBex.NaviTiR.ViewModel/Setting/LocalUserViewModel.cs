/*
 * Shows the locally signed-in user's name, type and login time, plus a tooltip. A
 * LocalUserController built around this instance fills these values when LoadCommand runs. This
 * class holds no notice, so it never opens dialogs, and text reaches the view only through bound
 * properties.
 */
using PelriBex.Navitir.Controller.User;
using PelriBex.Navitir.Controller.ViewModel.User;
using PelriBex.NaviTiR.Base;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Setting
{
    /// <summary>
    /// 当前登录的本地用户信息视图模型
    /// </summary>
    public class LocalUserViewModel : BaseViewModel, ILocalUserViewModel
    {
        private LocalUserController controller;

        public LocalUserViewModel()
        {
            controller = new LocalUserController(this);
        }

        private string userName;
        public string UserName
        {
            get { return userName; }
            set
            {
                userName = value;
                OnPropertyChanged("UserName");
            }
        }

        private string userType;
        public string UserType
        {
            get { return userType; }
            set
            {
                userType = value;
                OnPropertyChanged("UserType");
            }
        }

        private string loginTime;
        public string LoginTime
        {
            get { return loginTime; }
            set
            {
                loginTime = value;
                OnPropertyChanged("LoginTime");
            }
        }

        private string toolTip;
        public string ToolTip
        {
            get { return toolTip; }
            set
            {
                toolTip = value;
                OnPropertyChanged("ToolTip");
            }
        }

        public ICommand LoadCommand
        {
            get { return new DelegateCommand(obj => controller.LoadData()); }
        }

        /// <summary>
        /// Sets the tooltip through the property rather than the field, so the view is notified.
        /// </summary>
        public void ShowToolTip(string content)
        {
            ToolTip = content;
        }
    }
}
