using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 排序位置的列表
    /// </summary>
    public class SortLocationInfoModel
    {
        /// <summary>
        /// 台账GUID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string LedgerID { get; set; }
        /// <summary>
        /// 位置列表
        /// </summary>
        [JsonProperty("locations")]
        public string[] Locations { get; set; }
    }
}
