/*
 * The local user view takes write-only name, type and login time, and shows tooltip messages.
 */
namespace PelriBex.Navitir.Controller.ViewModel.User
{
    /// <summary>
    /// 本地用户信息视图接口
    /// </summary>
    public interface ILocalUserViewModel
    {
        string UserName { set; }
        string UserType { set; }
        string LoginTime { set; }

        void ShowToolTip(string content);
    }
}
