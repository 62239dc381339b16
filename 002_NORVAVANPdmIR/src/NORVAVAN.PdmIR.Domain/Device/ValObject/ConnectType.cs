using System.ComponentModel;

namespace NORVAVAN.PdmIR.Domain.Device.ValObject
{
    /// <summary>
    /// 设备连接方式
    /// 枚举值与B50的通信协议中定义的一致
    /// </summary>
    public enum ConnectType
    {

        /// <summary>
        /// 基于USB的MTP连接
        /// </summary>
        [Description("基于USB的MTP连接")]
        MTP_USB = 0,

        /// <summary>
        /// 基于SD卡的MTP连接
        /// </summary>
        [Description("基于SD卡的MTP连接")]
        SDCard = 1,

        /// <summary>
        /// 基于WiFi的无线连接
        /// 这里指的是基于SDK的无线连接
        /// </summary>
        [Description("基于WiFi的无线连接")]
        WiFi = 2,

        /// <summary>
        /// 基于USB的WiFi无线连接
        /// 这里的连接建立在USB连接基础上，是下位机的通过USB的用于传输无线SSIDPassword的连接方式。
        /// </summary>
        [Description("基于USB的MTP连接")]
        WiFi_USB = 3
    }
}
