using NORVAVAN.PdmIR.Application.Device.DTO;

namespace PelriBex.NaviTiR.ViewModel.Device.Notice {
    /// <summary>
    /// 设备主窗体通知接口类
    /// </summary>
    public interface IDeviceMainNotice {
        /// <summary>
        /// 绑定设备
        /// </summary>
        /// <param name="deviceDTO">后置DTO</param>
        void BindDevice(DeviceDTO deviceDTO);
    }
}
