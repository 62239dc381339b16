using System;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Domain.Device.Repository
{
    /// <summary>
    /// Versions come back as strings in a Result. Only GetCurentPCVersion takes no DeviceID,
    /// because it describes this program rather than a device.
    /// </summary>
    public interface IDeviceRepository
    {
        /// <summary>
        /// 检测设备目录是否可写
        /// </summary>
        Result CheckDirectoryWritable(DeviceID deviceID);

        /// <summary>
        /// 最低支持App版本
        /// </summary>
        Result<String> GetMinAppVersion(DeviceID deviceID);

        /// <summary>
        /// 当前设备App版本
        /// </summary>
        Result<String> GetCurentAppVersion(DeviceID deviceID);

        /// <summary>
        /// 最低支持PC版本
        /// </summary>
        Result<String> GetMinPCVersion(DeviceID deviceID);

        /// <summary>
        /// 本程序限制的设备版本
        /// </summary>
        Result<String> GetCurentPCVersion();
    }
}
