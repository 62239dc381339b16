using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Setting.Notice {
    /// <summary>
    /// 应用程序管理窗口通知接口
    /// </summary>
    public interface IAppManageNotice : IBaseNotice {
        /// <summary>
        /// 打开添加应用程序窗口
        /// </summary>
        /// <returns>是否添加</returns>
        bool ShowAppAddForm();
    }
}
