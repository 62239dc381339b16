using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 删除位置
    /// </summary>
    public class DeleteLocationModel
    {
        /// <summary>
        /// 站点ID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string LedgerID { get; set; }
        /// <summary>
        /// 删除位置
        /// </summary>
        [JsonProperty("id")]
        public string OldName { get; set; }
    }
}
