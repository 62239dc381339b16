using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Device.Ledger.ViewModel
{
    /// <summary>
    /// 台账ID
    /// </summary>
    public class LedgerID
    {
        /// <summary>
        /// 设备序列号
        /// </summary>
        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// 台账ID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string ID { get; set; }
    }
}
