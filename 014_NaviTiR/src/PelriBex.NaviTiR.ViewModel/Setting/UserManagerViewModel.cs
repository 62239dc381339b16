/*
 * User management window view model. A UserManagerController built around this instance fills the
 * user and permission lists and handles add, edit, delete and release. It opens the add or edit
 * form through ShowUserForm, passing a controller for that form, and it reports errors or asks for
 * confirmation through IUserManagerNotice.
 */
using PelriBex.Navitir.Controller.User;
using PelriBex.Navitir.Controller.ViewModel.User;
using PelriBex.Navitir.Controller.VO.User;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.ViewModel.Setting.Notice;
using System.Collections.Generic;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Setting
{
    /// <summary>
    /// 用户管理窗口视图模型
    /// </summary>
    public class UserManagerViewModel : BaseViewModel, IUserManagerViewModel
    {
        private UserManagerController controller;
        private IUserManagerNotice viewNotice;

        public UserManagerViewModel(IUserManagerNotice viewNotice)
        {
            this.viewNotice = viewNotice;
            controller = new UserManagerController(this);
        }

        private List<UserInfoVO> userInfoList;
        public List<UserInfoVO> UserInfoList
        {
            get { return userInfoList; }
            set
            {
                userInfoList = value;
                OnPropertyChanged("UserInfoList");
            }
        }

        private List<string> permissionList;
        public List<string> PermissionList
        {
            get { return permissionList; }
            set
            {
                permissionList = value;
                OnPropertyChanged("PermissionList");
            }
        }

        private string selectedUserCode;
        public string SelectedUserCode
        {
            get { return selectedUserCode; }
            set
            {
                selectedUserCode = value;
                OnPropertyChanged("SelectedUserCode");
                // This runs after the field is stored and the change is announced, so the
                // controller sees the new value if it reads SelectedUserCode. It runs on every
                // assignment, including the same code or null.
                controller.SetCurrentUser();
            }
        }

        private bool deleteEnable;
        public bool DeleteEnable
        {
            get { return deleteEnable; }
            set
            {
                deleteEnable = value;
                OnPropertyChanged("DeleteEnable");
            }
        }

        public ICommand LoadCommand
        {
            get { return new DelegateCommand(obj => controller.LoadData()); }
        }

        public ICommand AddCommand
        {
            get { return new DelegateCommand(obj => controller.Add()); }
        }

        public ICommand EditCommand
        {
            get { return new DelegateCommand(obj => controller.Update()); }
        }

        public ICommand DeleteCommand
        {
            get { return new DelegateCommand(obj => controller.Delete()); }
        }

        public ICommand ClosedCommand
        {
            // Forwards to controller.Release; nothing else in this class calls it.
            get { return new DelegateCommand(obj => controller.Release()); }
        }

        public void OnFailed(string message)
        {
            viewNotice.ShowError(message);
        }

        public bool AskOKCancel(string message)
        {
            // Returns true only when OK is chosen.
            return viewNotice.ShowQuestion(message, MessageBoxButtonType.OKCancel) == MessageBoxResult.OK;
        }

        /// <summary>
        /// The parameter shadows the controller field, so the form receives the controller supplied
        /// by the caller rather than this window's UserManagerController.
        /// </summary>
        public void ShowUserForm(BaseUserController controller, string formTitle)
        {
            viewNotice.ShowUserForm(controller, formTitle);
        }
    }
}
