using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Daily.ViewModel
{
    /// <summary>
    /// 查询日常ID实体类
    /// </summary>
    public class DailyIDModel
    {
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
