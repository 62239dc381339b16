namespace PelriBex.Navitir.Device.Model
{
    using System.ComponentModel;

    /// <summary>
    /// 设备连接类型.
    /// </summary>
    internal enum ConnectType
    {
        /// <summary>
        /// 基于USB的MTP连接.
        /// </summary>
        [Description("基于USB的MTP连接")]
        MTP_USB = 0,

        /// <summary>
        /// 基于SD卡的MTP连接.
        /// </summary>
        [Description("基于SD卡的MTP连接")]
        SDCard = 1,

        /// <summary>
        /// 基于WiFi的无线连接.
        /// </summary>
        [Description("基于WiFi的无线连接")]
        WiFi = 2,

        /// <summary>
        /// 基于USB的MTP连接.
        /// </summary>
        [Description("基于USB的MTP连接")]
        WiFi_USB = 3
    }
}
