/*
 * Wraps a list of ledger ID objects, serialized as list: [{id: ...}].
 */
namespace PelriBex.Navitir.Device.Api.Model
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class UploadLedgerInfo
    {
        [JsonProperty("list")]
        public List<LedgerIDModel> LedgerIDModels { get; set; }
    }
}
