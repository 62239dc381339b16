namespace PelriBex.XCloud.Infrastructure.Drives.DTO
{
    /// <summary>
    /// 设备对PC探测请求的应答：设备配置、FTP端口，以及HTTP服务地址（配置版本3及以上）
    /// </summary>
    public class WiFiPCInfoDTO : WiFiDeviceInfoDTO
    {
        /// <summary>
        /// 设备HTTP服务地址，如 http://host:port/api/
        /// </summary>
        public string HttpAddress { get; set; }
    }
}
