using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 修改台账的模型
    /// </summary>
    public class UpdateLedgerModel
    {
        /// <summary>
        /// 台账ID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string ID { get; set; }

        /// <summary>
        /// 台账名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
