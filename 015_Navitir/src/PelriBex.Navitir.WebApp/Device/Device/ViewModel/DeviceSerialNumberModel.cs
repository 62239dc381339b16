using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Device.Device.ViewModel
{
    /// <summary>
    /// 设备序列号
    /// </summary>
    public class DeviceSerialNumberModel
    {
        /// <summary>
        /// 设备序列号
        /// </summary>
        [JsonProperty("serialNumber")]
        public string SerialNumber { set; get; }
    }
}
