/*
 * JSON shape identifying a daily item by its ledger, point and item IDs, using camelCase property
 * names.
 */
using Newtonsoft.Json;
using System;

namespace PelriBex.Navitir.Device.Api.Model
{
    public class DailyItemIDModel
    {
        [JsonProperty("ledgerId")]
        public String LedgerId { get; set; }

        [JsonProperty("pointId")]
        public String PointId { get; set; }

        [JsonProperty("dailyItemId")]
        public String DailyItemId { get; set; }
    }
}
