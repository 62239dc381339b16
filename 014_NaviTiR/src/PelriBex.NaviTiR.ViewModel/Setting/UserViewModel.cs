/*
 * Add or edit user dialog view model that works with whichever BaseUserController is passed in;
 * binding to it in the constructor lets the controller read and fill the form. UserVO,
 * PermissionList and UserPermissionList carry data between the form and the controller. The
 * controller reports back through SaveSuccessed, SaveFailed and the two warning methods.
 * PermissionList has to be assigned before UserPermissionList, because the first rebuilds the
 * items and the second only checks items that already exist.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.User;
using PelriBex.Navitir.Controller.ViewModel.User;
using PelriBex.Navitir.Controller.VO.User;
using PelriBex.NaviTiR.Base;
using System.Collections.Generic;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Setting
{
    /// <summary>
    /// 新增/编辑用户窗口视图模型
    /// </summary>
    public class UserViewModel : BaseViewModel, IUserViewModel
    {
        private BaseUserController controller;
        private IBaseNotice viewNotice;

        public UserViewModel(BaseUserController controller, IBaseNotice viewNotice)
        {
            this.viewNotice = viewNotice;
            this.controller = controller;
            // Binding comes after both fields are set, so the controller can reach the notice from
            // the moment it is bound.
            this.controller.BindView(this);
        }

        public UserVO UserVO
        {
            get
            {
                // Each read builds a new snapshot, so editing the returned object does not change
                // the form.
                return new UserVO()
                {
                    UserCode = this.UserCode,
                    UserName = this.UserName,
                    Password = this.Password,
                    Password2 = this.Password2,
                    UserType = this.UserType
                };
            }
            set
            {
                // Copies the five fields one by one, each raising its own notification; a null VO
                // throws.
                this.UserCode = value.UserCode;
                this.UserName = value.UserName;
                this.Password = value.Password;
                this.Password2 = value.Password2;
                this.UserType = value.UserType;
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

        private string password;
        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                OnPropertyChanged("Password");
            }
        }

        private string password2;
        public string Password2
        {
            get { return password2; }
            set
            {
                password2 = value;
                OnPropertyChanged("Password2");
            }
        }

        private UserType userType;
        public UserType UserType
        {
            get { return userType; }
            set
            {
                userType = value;
                OnPropertyChanged("UserType");
            }
        }

        /// <summary>
        /// By default the user code and permissions start editable, while the user type starts
        /// disabled.
        /// </summary>
        private bool userCodeEnable = true;
        public bool UserCodeEnable
        {
            get { return userCodeEnable; }
            set
            {
                userCodeEnable = value;
                OnPropertyChanged("UserCodeEnable");
            }
        }

        private bool permissionEnable = true;
        public bool PermissionEnable
        {
            get { return permissionEnable; }
            set
            {
                permissionEnable = value;
                OnPropertyChanged("PermissionEnable");
            }
        }

        private bool userTypeEnabled;
        public bool UserTypeEnabled
        {
            get { return userTypeEnabled; }
            set
            {
                userTypeEnabled = value;
                OnPropertyChanged("UserTypeEnabled");
            }
        }

        private List<UserType> userTypeList;
        public List<UserType> UserTypeList
        {
            get { return userTypeList; }
            set
            {
                userTypeList = value;
                OnPropertyChanged("UserTypeList");
            }
        }

        /// <summary>
        /// The list starts empty so UserPermissionList works before any permissions are loaded,
        /// returning an empty list and checking nothing.
        /// </summary>
        private List<PermissionModel> permissions = new List<PermissionModel>();
        /// <summary>
        /// 全部权限项，勾选的即授予用户的权限
        /// </summary>
        public List<PermissionModel> Permissions
        {
            get { return permissions; }
            set
            {
                permissions = value;
                OnPropertyChanged("Permissions");
            }
        }

        public List<UserPermissionVO> PermissionList
        {
            set
            {
                var list = new List<PermissionModel>();
                // Every new item starts unchecked, so a reassignment clears all previous ticks,
                // and the user's own permissions must be applied afterwards through
                // UserPermissionList.
                value.ForEach(p => list.Add(new PermissionModel() { ID = p.ID, Name = p.Name }));
                Permissions = list;
            }
        }

        public List<UserPermissionVO> UserPermissionList
        {
            get
            {
                var list = new List<UserPermissionVO>();
                // Only checked items are copied into new VOs, kept in the order of Permissions.
                permissions.FindAll(p => p.IsChecked).ForEach(p => list.Add(new UserPermissionVO(p.ID, p.Name)));
                return list;
            }
            set
            {
                // Each item is checked exactly when an entry with the same ID exists. For example,
                // items 1, 2 and 3 with value IDs 2 and 5 leave only 2 checked, and ID 5 is
                // ignored. A null value throws.
                permissions.ForEach(p => p.IsChecked = value.Exists(u => u.ID == p.ID));
            }
        }

        public ICommand LoadCommand
        {
            get { return new DelegateCommand(obj => controller.LoadData()); }
        }

        public ICommand SaveCommand
        {
            // Validation and closing are left to the controller, which answers through the methods
            // below.
            get { return new DelegateCommand(obj => controller.Save()); }
        }

        public ICommand CancelCommand
        {
            get { return new DelegateCommand(obj => viewNotice.CloseWindow()); }
        }

        public void SaveSuccessed()
        {
            // A true result marks the user as saved; CancelCommand closes without it.
            viewNotice.CloseWindow(true);
        }

        public void SaveFailed(string message)
        {
            viewNotice.ShowError(message);
        }

        public void ShowToolTipWidgetPassword2()
        {
            // This is shown as a warning rather than an error, with text from the ResPswAtypism
            // resource key.
            viewNotice.ShowWarning(LanguageUtil.GetLanguageStr("ResPswAtypism"));
        }

        public void ShowToolTipWidgetUserCode()
        {
            // This is shown as a warning, with text from the ResUserNameCannotNull resource key.
            viewNotice.ShowWarning(LanguageUtil.GetLanguageStr("ResUserNameCannotNull"));
        }
    }
}
