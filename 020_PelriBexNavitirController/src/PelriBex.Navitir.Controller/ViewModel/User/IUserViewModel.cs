/*
 * The user account window exchanges a UserVO and permission lists with its controller; most
 * members are write-only switches and lists the window displays. Results come back as save
 * success, a failure message, or tooltips on the second password and user code fields.
 */
using PelriBex.Navitir.Controller.VO.User;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.ViewModel.User
{
    /// <summary>
    /// 用户账户窗口视图模型接口
    /// </summary>
    public interface IUserViewModel
    {
        //用户信息
        UserVO UserVO { get; set; }
        /// <summary>
        /// Write-only switch for whether the user code field can be edited.
        /// </summary>
        bool UserCodeEnable { set; }
        //用户使用权限设置
        bool PermissionEnable { set; }
        //设置授权的权限项被选取
        List<UserPermissionVO> UserPermissionList { get; set; }
        //全局的权限列表
        List<UserPermissionVO> PermissionList { set; }
        //使用用户的类型 true可用
        bool UserTypeEnabled { set; }
        //设置全局用户类型
        List<UserType> UserTypeList { set; }

        void SaveSuccessed();

        void SaveFailed(string message);

        void ShowToolTipWidgetPassword2();

        void ShowToolTipWidgetUserCode();

    }
}
