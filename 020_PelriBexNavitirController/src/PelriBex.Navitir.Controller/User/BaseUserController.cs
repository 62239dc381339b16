/*
 * Base for user-editing controllers: holds the view bound by BindView, leaves Save to subclasses,
 * and fills the view with choices in LoadData. Permissions offered come from the logged-in local
 * user, and the user type is locked to User.
 */
using System.Collections.Generic;
using PelriBex.Navitir.Controller.ViewModel.User;
using PelriBex.Navitir.Controller.VO.User;
using NORVAVAN.PdmIR.Application.Login;

namespace PelriBex.Navitir.Controller.User
{
    public abstract class BaseUserController
    {
        /// <summary>
        /// Stays null until BindView is called; LoadData tolerates that, but subclasses' Save does
        /// not check for it.
        /// </summary>
        protected IUserViewModel view;

        public abstract void Save();

        public void BindView(IUserViewModel view)
        {
            this.view = view;
        }

        public virtual void LoadData()
        {
            List<UserPermissionVO> permissionList = new List<UserPermissionVO>();
            // A new user can only be offered the permissions the current user already holds.
            NORVAVAN.PdmIR.Application.User.DTO.UserDTO localUserDTO = NORVAVAN.PdmIR.Application.Login.LoginService.Instance().GetLoggedUser().LocalUser;
            for(int i=0;i< localUserDTO.PermissionsList.Count;i++)
            {
                NORVAVAN.PdmIR.Application.User.DTO.PermissionsDTO item = localUserDTO.PermissionsList[i];
                UserPermissionVO userPermissionVO = new UserPermissionVO();
                userPermissionVO.ID = item.ID;
                userPermissionVO.Name = item.Name;

                permissionList.Add(userPermissionVO);
            }

            // User is the only type offered, and the selector is disabled below, so the form
            // cannot pick Admin.
            List<UserType> userTypeList = new List<UserType>();
            userTypeList.Add(UserType.User);

            // Without a bound view the lists are built and then discarded.
            if (view != null)
            {
                view.PermissionList = permissionList;
                view.UserTypeEnabled = false;
                view.UserTypeList = userTypeList;
                view.UserVO = new UserVO() { UserType = UserType.User };
            }

        }
    }
}
