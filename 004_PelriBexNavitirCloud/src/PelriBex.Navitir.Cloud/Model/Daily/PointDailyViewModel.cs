/*
 * One measuring point inside a ledger's inspection summary, read by Newtonsoft.Json into the
 * points list of LedgerDailyViewModel. It names the point's bay, equipment, part and phase, and
 * counts its records in the same six status buckets as the ledger.
 */
using Newtonsoft.Json;

namespace PelriBex.Navitir.Cloud.Model.Daily
{
    /// <summary>
    /// 查询台账点检记录，响应内部对象
    /// </summary>
    public class PointDailyViewModel
    {
        /// <summary>
        /// PointId and SiteId are strings, the same type as the ids that
        /// PointDailyInspectDataRequest sends.
        /// </summary>
        [JsonProperty("pointId")]
        public string PointId { get; set; }

        [JsonProperty("siteId")]
        public string SiteId { get; set; }

        [JsonProperty("bay")]
        public string Bay { get; set; }

        [JsonProperty("bayVoltageGrade")]
        public string BayVoltageGrade { get; set; }

        [JsonProperty("equipment")]
        public string Equipment { get; set; }

        [JsonProperty("equipmentNo")]
        public string EquipmentNo { get; set; }

        [JsonProperty("equipmentVoltageGrade")]
        public string EquipmentVoltageGrade { get; set; }

        [JsonProperty("part")]
        public string Part { get; set; }

        [JsonProperty("phase")]
        public string Phase { get; set; }

        /// <summary>
        /// The six counts from here down tally this point's records by status; they are plain ints,
        /// so a key missing from the response leaves its count at 0.
        /// </summary>
        [JsonProperty("unknown")]
        public int Unknown { get; set; }

        [JsonProperty("normal")]
        public int Normal { get; set; }

        [JsonProperty("attention")]
        public int Attention { get; set; }

        [JsonProperty("general")]
        public int General { get; set; }

        [JsonProperty("critical")]
        public int Critical { get; set; }

        [JsonProperty("emergency")]
        public int Emergency { get; set; }

        /// <summary>
        /// 排序号，从0开始
        /// </summary>
        [JsonProperty("sortNumber")]
        public string SortNumber { get; set; }
    }
}
