using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Device.Device.ViewModel
{
    /// <summary>
    /// 手持机信息模型
    /// </summary>
    public class DeviceInfoModel
    {
        /// <summary>
        /// 手持机序列号
        /// </summary>
        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }
        /// <summary>
        /// 手持机型号
        /// </summary> 
        [JsonProperty("deviceModel")]
        public string DeviceModel { get; set; }
        /// <summary>
        /// 连接类型
        /// </summary>
        [JsonProperty("connectType")]
        public int ConnectType { get; set; }
        /// <summary>
        /// 设备类型
        /// </summary>
        [JsonProperty("deviceType")]
        public int DeviceType { get; set; }
        /// <summary>
        /// 设备状态
        /// </summary>
        [JsonProperty("deviceStatus")]
        public int DeviceStatus { get; set; }
    }
}
