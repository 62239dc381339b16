using PelriBex.XCloud.Infrastructure.FTP;

namespace PelriBex.XCloud.Infrastructure.Drives.DTO
{
    /// <summary>
    /// UDP探测到的WiFi设备
    /// </summary>
    public class WiFiDeviceInfoDTO
    {
        /// <summary>
        /// 设备配置
        /// </summary>
        public DeviceConfig Config { get; set; }

        /// <summary>
        /// 设备地址（应答来源IP）
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// 设备FTP端口
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// 设备的FTP连接配置
        /// </summary>
        public FtpConfig GetFTPConfig()
        {
            return new FtpConfig(Host, Port);
        }
    }
}
