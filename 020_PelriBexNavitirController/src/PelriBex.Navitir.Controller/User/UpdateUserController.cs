/*
 * Edits an existing user in the form shared with BaseUserController. LoadData fills the form from
 * the given user DTO, locks the code and offers only the user's current type. It enables
 * permission editing only for non-admins. Save checks the passwords and the code, rebuilds a DTO
 * from the form and sends it to the update service, then reports success or the service message to
 * the view.
 */
using PelriBex.Navitir.Controller.VO.User;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Application.User;
using NORVAVAN.PdmIR.Application.User.DTO;
using System;
using System.Collections.Generic;
using UserType = NORVAVAN.PdmIR.Application.User.DTO.UserType;

namespace PelriBex.Navitir.Controller.User
{
    public class UpdateUserController : BaseUserController
    {
        private UserDTO updateUserDTO;
        public UpdateUserController(UserDTO userDTO)
        {
            this.updateUserDTO = userDTO;
        }

        public override void LoadData()
        {
            // Base setup runs first, and the lines below then adjust the form for editing.
            base.LoadData();
            view.UserCodeEnable = false;
            var userVO = new UserVO();
            userVO.UserCode = updateUserDTO.Code;
            string password = string.Empty;
            // The stored password is decrypted into both password fields. If decryption fails both
            // are null, and they still match each other in Save.
            if (PasswordUtil.Decryption(updateUserDTO.Password, out password))
            {
                userVO.Password = password;
                userVO.Password2 = password;
            }
            else
            {
                userVO.Password = null;
                userVO.Password2 = null;
            }
            userVO.UserName = updateUserDTO.Name;
            userVO.UserType = updateUserDTO.Type == UserType.Admin ? VO.User.UserType.Admin : VO.User.UserType.User;
            view.UserVO = userVO;
            var list = new List<VO.User.UserType>();
            // The type list holds a single entry, so the type cannot be changed here.
            list.Add(updateUserDTO.Type == UserType.Admin ? VO.User.UserType.Admin : VO.User.UserType.User);
            view.UserTypeList = list;
            view.PermissionEnable = updateUserDTO.Type == UserType.Admin ? false : true;
            var permissionList = new List<UserPermissionVO>();
            // Permissions are copied from the DTO by ID and name.
            for (int i = 0; i < updateUserDTO.PermissionsList.Count; i++)
            {
                PermissionsDTO pdto = updateUserDTO.PermissionsList[i];
                UserPermissionVO vo = new UserPermissionVO();
                vo.ID = pdto.ID;
                vo.Name = pdto.Name;
                permissionList.Add(vo);
            }
            view.UserPermissionList = permissionList;
        }

        public override void Save()
        {
            //判断密码是否一致
            if (view.UserVO.Password != view.UserVO.Password2)
            {
                view.ShowToolTipWidgetPassword2();
                return;
            }

            // The password match is checked before the code. Each failure shows the tooltip on its
            // own field and stops the save.
            if (string.IsNullOrEmpty(view.UserVO.UserCode))
            {
                view.ShowToolTipWidgetUserCode();
                return;
            }

            var userDTO = CreateUserDTO();
            var updateUserService = new UpdateUserService();
            var result = updateUserService.Update(userDTO);
            if (result.IsSuccess)
            {
                view.SaveSuccessed();
            }
            else
            {
                view.SaveFailed(result.Message);
            }
        }

        /// <summary>
        /// The password is taken as typed in the form, and the permissions are rebuilt from the
        /// view's current list.
        /// </summary>
        private UserDTO CreateUserDTO()
        {
            var userDTO = new UserDTO();
            userDTO.Code = view.UserVO.UserCode;
            userDTO.Name = view.UserVO.UserName;
            userDTO.Password = view.UserVO.Password;
            userDTO.Type = view.UserVO.UserType == VO.User.UserType.Admin ? UserType.Admin : UserType.User;
            var permissionList = new List<PermissionsDTO>();
            foreach (var item in view.UserPermissionList)
            {
                permissionList.Add(new PermissionsDTO() { ID = item.ID, Name = item.Name });
            }
            userDTO.PermissionsList = permissionList;
            return userDTO;
        }
    }
}
