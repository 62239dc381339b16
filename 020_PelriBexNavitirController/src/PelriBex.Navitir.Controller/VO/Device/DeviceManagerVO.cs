/*
 * Describes one device in a device-management view by model and serial number, with its connection
 * type, its displayed connection state and its actual status kept as separate values.
 */
using NORVAVAN.PdmIR.Application.Device.ValObject;

namespace PelriBex.Navitir.Controller.VO.Device
{
    public class DeviceManagerVO
    {
        public string Model { get; set; }

        public string SerialNumber { get; set; }

        public DeviceConnectType ConnectType { get; set; }

        /// <summary>
        /// 设备连接状态
        /// </summary>
        public DeviceViewType ViewType { get; set; }

        /// <summary>
        /// 设备实际连接状态
        /// </summary>
        public DeviceStatus DeviceStatus { get; set; }
    }
}
