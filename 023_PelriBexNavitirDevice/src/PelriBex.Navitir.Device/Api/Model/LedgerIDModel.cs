/*
 * Carries a single ledger ID, serialized under the JSON key id.
 */
namespace PelriBex.Navitir.Device.Api.Model
{
    public class LedgerIDModel
    {
        /// <summary>
        /// 台账ID.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("id")]
        public string ID { get; set; }
    }
}
