using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Setting.Notice {
    /// <summary>
    /// OTA升级窗口通知接口
    /// </summary>
    public interface IOTANotice : IBaseNotice {
    }
}
