using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Login.Notice {
    /// <summary>
    /// 启动界面通知接口
    /// </summary>
    public interface ILauncherNotice: IBaseNotice {
        /// <summary>
        /// 加载成功 
        /// </summary>
        void LoadSuccess();

        /// <summary>
        /// 显示升级窗口
        /// </summary>
        /// <returns>不升级返回False</returns>
        bool ShowUpdateDialog();
    }
}
