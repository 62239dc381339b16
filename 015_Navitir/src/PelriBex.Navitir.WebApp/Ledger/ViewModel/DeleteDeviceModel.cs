using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 删除设备
    /// </summary>
    public class DeleteDeviceModel
    {
        /// <summary>
        /// 台账ID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string LedgerID { get; set; }

        /// <summary>
        /// 位置名称
        /// </summary>
        [JsonProperty("locationID")]
        public string LocationID { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        [JsonProperty("deviceID")]
        public string DeviceID { get; set; }
    }
}
