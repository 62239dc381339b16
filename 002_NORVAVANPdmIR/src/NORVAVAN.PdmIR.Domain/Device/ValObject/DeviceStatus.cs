using System.ComponentModel;
namespace NORVAVAN.PdmIR.Domain.Device.ValObject
{
    /// <summary>
    /// Values are explicit, from 0 to 5. As the descriptions say, VersionNoMatching concerns the
    /// device version and PCVersionNoMatching concerns the PC version.
    /// </summary>
    public enum DeviceStatus
    {
        /// <summary>
        /// 未连接
        /// </summary>
        [Description("未连接")]
        DisConnected = 0,

        /// <summary>
        /// 正在加载
        /// </summary>
        [Description("正在加载")]
        Loading = 1,

        /// <summary>
        /// 连接成功
        /// </summary>
        [Description("连接成功")]
        Connected = 2,

        /// <summary>
        /// 设备版本不匹配
        /// </summary>
        [Description("版本不匹配")]
        VersionNoMatching = 3,

        /// <summary>
        /// 加载异常
        /// </summary>
        [Description("加载异常")]
        LoadError = 4,

        /// <summary>
        /// PC版本不匹配
        /// </summary>
        [Description("PC版本不匹配")]
        PCVersionNoMatching = 5
    }
}
