using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Setting.Notice {
    /// <summary>
    /// 设置窗口通知接口
    /// </summary>
    public interface ISettingNotice : IBaseNotice {
        /// <summary>
        /// 打开OTA升级窗口
        /// </summary>
        void OpenOTAForm();

        /// <summary>
        /// 打开用户管理窗口
        /// </summary>
        void OpenUserManagerForm();

        /// <summary>
        /// 打开云账户窗口
        /// </summary>
        void OpenCloudUserForm();

        /// <summary>
        /// 打开本地Web服务窗口
        /// </summary>
        void OpenAPIServiceForm();

        /// <summary>
        /// 打开应用程序管理窗口
        /// </summary>
        void OpenAppManageForm();
    }
}
