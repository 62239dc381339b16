using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 站点Id
    /// </summary>
    public class LedgerID
    {
        /// <summary>
        /// 站点ID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string ID { get; set; }
    }
}
