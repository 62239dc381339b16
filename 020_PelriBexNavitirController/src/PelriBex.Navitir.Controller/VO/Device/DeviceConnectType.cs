/*
 * Enums for devices. DeviceConnectType says how a device connects, and MTP_WiFi is its own value 3
 * rather than a bitwise combination of MTP and WiFi. DeviceViewType picks one of three product
 * lines with values 0 to 2. DownType gives a download state with explicit values 0 to 3.
 */
namespace PelriBex.Navitir.Controller.VO.Device
{
    public enum DeviceConnectType
    {
        /// <summary>
        /// Windows系统可以访问的设备
        /// </summary>
        [System.ComponentModel.Description("通过USB连接Windows电脑")]
        MTP = 0,
        /// <summary>
        /// Widnows系统无法访问的设备
        /// 基于SD卡连接
        /// </summary>
        [System.ComponentModel.Description("基于SD卡连接")]
        SDCard = 1,
        /// <summary>
        /// 基于WiFi的Http连接
        /// 预留
        /// </summary>
        [System.ComponentModel.Description("基于WiFi的Http连接")]
        WiFi = 2,

        [System.ComponentModel.Description("基于MTP和WiFi连接")]
        MTP_WiFi = 3
    }

    public enum DeviceViewType
    {
        [System.ComponentModel.Description("Falcon项目产品")]
        Falcon = 0,
        [System.ComponentModel.Description("Moth项目产品")]
        Moth = 1,
        [System.ComponentModel.Description("Zebra项目产品")]
        Zebra=2
    }
    public enum DownType
    {
        已下载=0,
        未下载=1,
        下载失败=2,
        重新下载=3
    }
}
