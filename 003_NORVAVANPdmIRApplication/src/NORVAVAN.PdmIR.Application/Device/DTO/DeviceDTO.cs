using NORVAVAN.PdmIR.Application.Device.ValObject;
using System;

namespace NORVAVAN.PdmIR.Application.Device.DTO
{
    /// <summary>
    /// 设备实体
    /// </summary>
    public class DeviceDTO
    {

        /// <summary>
        /// 获取或设置设备序列号
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// 获取或设置设备型号
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// 获取或设置连接类型
        /// </summary>
        public ConnectType Type { get; set; }
        /// <summary>
        /// 获取或设置设备类型
        /// </summary>
        public DeviceType DeviceType { get; set; }
        /// <summary>
        /// 获取或设置设备状态
        /// </summary>
        public DeviceStatus DeviceStatus { get; set; }
    }
}
