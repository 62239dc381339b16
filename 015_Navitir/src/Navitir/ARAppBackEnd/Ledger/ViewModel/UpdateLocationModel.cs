using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 修改位置
    /// </summary>
    public class UpdateLocationModel
    {
        /// <summary>
        /// 站点ID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string LedgerID { get; set; }

        /// <summary>
        /// 旧名称
        /// </summary>
        [JsonProperty("id")]
        public string OldName { get; set; }

        /// <summary>
        /// 新名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
