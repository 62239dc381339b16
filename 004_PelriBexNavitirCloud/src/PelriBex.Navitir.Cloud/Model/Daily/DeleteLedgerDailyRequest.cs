using Newtonsoft.Json;

namespace PelriBex.Navitir.Cloud.Model.Daily
{
    /// <summary>
    /// 删除台账点检记录请求体，
    /// 由siteId、pointId、id组成
    /// </summary>
    public class DeleteLedgerDailyRequest
    {
        /// <summary>
        /// 台账(站点)ID
        /// </summary>
        [JsonProperty("siteId")]
        public string LedgerID { get; set; }

        /// <summary>
        /// 测点ID
        /// </summary>
        [JsonProperty("pointId")]
        public string PointId { get; set; }

        /// <summary>
        /// 点检记录ID
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }
    }
}
