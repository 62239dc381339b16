using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Setting.Notice {
    /// <summary>
    /// 云账户窗口通知接口
    /// </summary>
    public interface ICloudUserNotice : IBaseNotice {
        /// <summary>
        /// 打开云登录窗口
        /// </summary>
        /// <returns>是否登录成功</returns>
        bool ShowCloudLoginForm();
    }
}
