namespace PelriBex.Navitir.Device.Model
{
    using System.ComponentModel;

    /// <summary>
    /// 设备状态.
    /// </summary>
    internal enum DeviceStatus
    {
        /// <summary>
        /// 未连接.
        /// </summary>
        [Description("未连接")]
        DisConnected = 0,

        /// <summary>
        /// 已连接.
        /// </summary>
        [Description("连接成功")]
        Connected = 1,

        /// <summary>
        /// 设备版本不匹配.
        /// </summary>
        [Description("版本不匹配")]
        VersionNoMatching = 2,

        /// <summary>
        /// 连接异常.
        /// </summary>
        [Description("加载异常")]
        LoadError = 3
    }
}
