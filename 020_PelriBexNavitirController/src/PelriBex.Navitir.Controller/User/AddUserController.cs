/*
 * Validates the add-user form on the bound view and, if it passes, builds a UserDTO with its
 * permissions, submits it to the add-user service and reports the result back to the view. Checks
 * run in a fixed order: matching passwords, a non-empty code, then a code not already taken. Each
 * failure shows a hint or message and returns before anything is saved. BindView must have been
 * called first, since every step reads view.
 */
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.User;
using NORVAVAN.PdmIR.Application.User.DTO;
using PelriBex.Navitir.Controller.VO.User;

namespace PelriBex.Navitir.Controller.User
{
    /// <summary>
    /// 新增人员控制器
    /// </summary>
    public class AddUserController:BaseUserController
    {
        public override void Save()
        {
            // The password check runs before the code check, so a form with both problems only
            // flags the second password field.
            if(view.UserVO.Password != view.UserVO.Password2)
            {
                view.ShowToolTipWidgetPassword2();
                return;
            }

            if (string.IsNullOrEmpty(view.UserVO.UserCode))
            {
                view.ShowToolTipWidgetUserCode();
                return;
            }

            UserDTO entity = new UserDTO() 
            { 
                Code = view.UserVO.UserCode,
                Name = view.UserVO.UserName,
                Password = view.UserVO.Password,
                Type = view.UserVO.UserType==PelriBex.Navitir.Controller.VO.User.UserType.Admin?NORVAVAN.PdmIR.Application.User.DTO.UserType.Admin:NORVAVAN.PdmIR.Application.User.DTO.UserType.User
            };

            List < NORVAVAN.PdmIR.Application.User.DTO.PermissionsDTO > list = new List<NORVAVAN.PdmIR.Application.User.DTO.PermissionsDTO>();
            // Permissions are copied from the view's UserPermissionList one by one, keeping only
            // ID and Name.
            foreach(UserPermissionVO userPermissionVO in view.UserPermissionList)
            {
                list.Add(new NORVAVAN.PdmIR.Application.User.DTO.PermissionsDTO()
                {
                    ID = userPermissionVO.ID,
                    Name = userPermissionVO.Name
                });
            }
            entity.PermissionsList = list;
                
            // The duplicate check loads the whole user list and compares Code with ==, so the
            // match is exact and case-sensitive.
            if(NORVAVAN.PdmIR.Application.User.QueryUserService.GetInstance().GetUserList().Find(p=>p.Code == entity.Code) != null)
            {
                view.SaveFailed(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResUserNameExit"));
                return;
            }

             // The service result decides the outcome; its Message is passed to the view unchanged
             // on failure.
             AppServiceResult result = (new AddUserService()).Add(entity);
             if (result.IsSuccess)
             {
                 view.SaveSuccessed();
             }
             else
             {
                 view.SaveFailed(result.Message);
             }
        }
    }
}
