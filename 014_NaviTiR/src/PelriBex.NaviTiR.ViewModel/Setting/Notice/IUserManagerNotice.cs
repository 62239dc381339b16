using PelriBex.Navitir.Controller.User;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Setting.Notice {
    /// <summary>
    /// 用户管理窗口通知接口
    /// </summary>
    public interface IUserManagerNotice : IBaseNotice {
        /// <summary>
        /// 打开新增/编辑用户窗口
        /// </summary>
        /// <param name="controller">新增或编辑用户控制器</param>
        /// <param name="formTitle">窗口标题</param>
        void ShowUserForm(BaseUserController controller, string formTitle);
    }
}
