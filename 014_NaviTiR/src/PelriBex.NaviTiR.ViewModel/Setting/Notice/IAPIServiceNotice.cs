using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Setting.Notice {
    /// <summary>
    /// 本地Web服务窗口通知接口
    /// </summary>
    public interface IAPIServiceNotice : IBaseNotice {
        /// <summary>
        /// 打开应用程序管理窗口
        /// </summary>
        /// <param name="autoOpenAddDialog">打开后即弹出添加应用程序窗口</param>
        void ShowAppManageForm(bool autoOpenAddDialog);

        /// <summary>
        /// 打开服务端口设置窗口
        /// </summary>
        /// <returns>是否保存</returns>
        bool ShowAPIServicePortForm();
    }
}
