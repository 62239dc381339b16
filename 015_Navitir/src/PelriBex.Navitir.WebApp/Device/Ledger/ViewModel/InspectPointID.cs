using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Device.Ledger.ViewModel
{
    /// <summary>
    /// 巡检点编号模型
    /// </summary>
    public class InspectPointID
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
        public string LedgerID { set; get; }

        /// <summary>
        /// 巡检点ID
        /// </summary>
        [JsonProperty("pointID")]
        public string PointID { set; get; }
    }
}
