using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 检测点ID
    /// </summary>
    public class InspectPointID
    {
        /// <summary>
        /// 站点ID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string LedgerID { get; set; }

        /// <summary>
        /// 检测点ID
        /// </summary>
        [JsonProperty("pointID")]
        public string PointID { get; set; }
    }
}
