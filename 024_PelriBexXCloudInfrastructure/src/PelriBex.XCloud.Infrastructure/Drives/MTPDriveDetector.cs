using System.Collections.Generic;
using PelriBex.XCloud.Infrastructure.Drives.DTO;

namespace PelriBex.XCloud.Infrastructure.Drives
{
    /// <summary>
    /// MTP设备探测器。
    /// Stand-in: MTP (Windows Portable Devices) is a device API that can't be had here; it finds no device.
    /// </summary>
    public class MTPDriveDetector
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="manufacturer">设备厂商</param>
        public MTPDriveDetector(string manufacturer)
        {
        }

        /// <summary>
        /// 检测MTP设备
        /// </summary>
        /// <returns>MTP设备列表（总是空）</returns>
        public List<MediaDeviceDTO> Detect()
        {
            return new List<MediaDeviceDTO>();
        }
    }
}
