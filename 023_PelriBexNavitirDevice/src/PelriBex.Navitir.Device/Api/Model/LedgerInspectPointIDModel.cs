/*
 * Pairs a ledger ID with an inspection point ID, bound to the JSON keys ledgerId and pointId.
 */
namespace PelriBex.Navitir.Device.Api.Model
{
    using Newtonsoft.Json;

    public class LedgerInspectPointIDModel
    {
        [JsonProperty("ledgerId")]
        public string LedgerId { get; set; }

        [JsonProperty("pointId")]
        public string PointId { get; set; }
    }
}
