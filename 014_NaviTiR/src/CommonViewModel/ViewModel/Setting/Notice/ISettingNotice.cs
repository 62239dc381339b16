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
    }
}
