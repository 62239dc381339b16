using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Device.Daily.ViewModel
{
    /// <summary>
    /// 查询日常ID实体类
    /// </summary>
    public class QueryDailyIDModel
    {
        /// <summary>
        /// 序列号
        /// </summary>
        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// 台账ID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string LedgerID { get; set; }

        /// <summary>
        /// 巡视点ID
        /// </summary>
        [JsonProperty("pointID")]
        public string PointID { get; set; }

        /// <summary>
        /// 日常ID
        /// </summary>
        [JsonProperty("dailyID")]
        public string DailyID { get; set; }
    }
}
