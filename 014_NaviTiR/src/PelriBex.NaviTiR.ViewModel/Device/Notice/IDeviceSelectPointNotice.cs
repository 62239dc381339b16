using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Device.Notice {
    /// <summary>
    /// 设备选择测试点通知接口类
    /// </summary>
    public interface IDeviceSelectPointNotice:IBaseNotice {
        /// <summary>
        /// 选择树型图根目录
        /// </summary>
        void SelectTreeRoot();
    }
}
