/*
 * Contract for a user management view. The controller sets the user and permission lists and
 * whether delete is enabled, reads or sets the selected user code, reports failures, asks
 * OK/Cancel, and opens a titled user form.
 */
using PelriBex.Navitir.Controller.User;
using PelriBex.Navitir.Controller.VO.User;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.ViewModel.User
{
    /// <summary>
    /// 用户管理窗口视图模型
    /// </summary>
    public interface IUserManagerViewModel
    {
        //用户账号列表
        List<UserInfoVO> UserInfoList { set; }
        //权限列表
        List<string> PermissionList { set; }
        //选择的用户账号
        string SelectedUserCode { get; set; }
        //启用删除按钮
        bool DeleteEnable { set; }

        void OnFailed(string message);

        bool AskOKCancel(string message);

        void ShowUserForm(BaseUserController controller, string formTitle);
    }
}
