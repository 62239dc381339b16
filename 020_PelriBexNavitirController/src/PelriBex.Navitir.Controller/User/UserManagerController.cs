/*
 * Drives the user list screen. The constructor subscribes to UserEvent so every published user
 * event reloads the list, and Release removes that subscription. GetUserInfoList refreshes the
 * userList field from the query service and maps it to display rows. SetCurrentUser and Update
 * rely on that field, so LoadData must have run before a user is selected. Add and Update open the
 * user form with an AddUserController, or with an UpdateUserController for the selected user.
 */
using PelriBex.Navitir.Controller.ViewModel.User;
using PelriBex.Navitir.Controller.VO.User;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Event;
using NORVAVAN.PdmIR.Application.User;
using NORVAVAN.PdmIR.Application.User.Command;
using NORVAVAN.PdmIR.Application.User.DTO;
using System;
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application.Login;
using PelriBex.LanguageUtils;
using UserType = NORVAVAN.PdmIR.Application.User.DTO.UserType;

namespace PelriBex.Navitir.Controller.User
{
    public class UserManagerController
    {
        private IUserManagerViewModel view;
        /// <summary>
        /// Cached copy of the last query, used to find the selected user's DTO by code.
        /// </summary>
        private List<UserDTO> userList;
        public UserManagerController(IUserManagerViewModel view)
        {
            this.view = view;
            EventPublisher.Subscribe<UserEvent>(UserEventHandler);
        }

        private List<UserInfoVO> GetUserInfoList()
        {
            this.userList = QueryUserService.GetInstance().GetUserList();
            var userInfoList = new List<UserInfoVO>();
            for (int i = 0; i < userList.Count; i++)
            {
                UserDTO dto = userList[i];
                UserInfoVO vo = new UserInfoVO();
                vo.Code = dto.Code;
                vo.Name = dto.Name;
                // Any type but Admin maps to the ordinary user type, and permissions are shown by
                // name.
                vo.Type = dto.Type == UserType.Admin ? VO.User.UserType.Admin : VO.User.UserType.User;
                var pList = new List<string>();
                foreach (var item in dto.PermissionsList)
                {
                    pList.Add(item.Name);
                }
                vo.PermissionList = pList;
                userInfoList.Add(vo);
            }
            return userInfoList;
        }

        public void LoadData()
        {
            // With no view nothing is queried, so userList keeps its previous value.
            if (view!=null)
            {
                view.UserInfoList = GetUserInfoList();
            }
        }

        public void Release()
        {
            // Until this is called, every user event still triggers LoadData on this controller.
            EventPublisher.UnSubscribe<UserEvent>(UserEventHandler);
        }

        private void UserEventHandler(UserEvent userEvent)
        {
            LoadData();
        }

        public void SetCurrentUser()
        {
            if (view != null)
            {
                var userID = view.SelectedUserCode;
                if (string.IsNullOrEmpty(userID))
                {
                    return;
                }
                var loginUser = LoginService.Instance().GetLoggedUser().LocalUser;

                // Delete is disabled for the logged-in user and for any admin, while selecting
                // another ordinary user enables it. The selected DTO is looked up in userList by
                // code.
                var enableDelete = true;
                var selectUserDTO = userList.Find(u => string.Equals(view.SelectedUserCode, u.Code));
                if (string.Equals(loginUser?.Code, view.SelectedUserCode))
                {
                    enableDelete = false;
                }
                else if (selectUserDTO.Type == UserType.Admin)
                {
                    enableDelete = false;
                }
                view.DeleteEnable = enableDelete;
                var pList = new List<string>();
                foreach (var item in selectUserDTO.PermissionsList)
                {
                    pList.Add(item.Name);
                }
                view.PermissionList = pList;
            }
        }

        public void Delete()
        {
            if (string.IsNullOrEmpty(view.SelectedUserCode))
            {
                this.view.OnFailed(LanguageUtil.GetLanguageStr("ResSelectUserInfo"));
                return;
            }

            // Deletion runs only after confirmation. On success the list is reloaded; otherwise
            // the service message goes to the view.
            if (view.AskOKCancel(LanguageUtil.GetLanguageStr("ResAskDeleteUser")))
            {
                var deleteUserCommand = new DeleteUserCommand(view.SelectedUserCode);
                var deleteUserService = new UpdateUserService();
                var deleteResult = deleteUserService.Delete(deleteUserCommand);
                if (deleteResult.IsSuccess)
                {
                    this.LoadData();
                }
                else {
                    this.view.OnFailed(deleteResult.Message);
                }
            }
        }

        public void Add()
        {
            view.ShowUserForm(new AddUserController(), LanguageUtil.GetLanguageStr("ResAddUser"));
        }

        public void Update()
        {
            if (string.IsNullOrEmpty(view.SelectedUserCode))
            {
                this.view.OnFailed(LanguageUtil.GetLanguageStr("ResSelectUserInfo"));
                return;
            }
            // The DTO comes from the cached list, not from a new query.
            UserDTO selectUser = userList.Find(user=> string.Equals(view.SelectedUserCode, user.Code));
            view.ShowUserForm(new UpdateUserController(selectUser), LanguageUtil.GetLanguageStr("ResEditUser"));
        }
    }
}
