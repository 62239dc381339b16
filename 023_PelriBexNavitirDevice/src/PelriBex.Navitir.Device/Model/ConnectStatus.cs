namespace PelriBex.Navitir.Device.Model
{
    using System.ComponentModel;

    /// <summary>
    /// 加载设备的状态.
    /// </summary>
    internal enum ConnectStatus
    {
        /// <summary>
        /// 正在加载.
        /// </summary>
        [Description("正在加载")]
        Loading = 0,

        /// <summary>
        /// 加载完成.
        /// </summary>
        [Description("加载完成")]
        Complated = 1
    }
}
