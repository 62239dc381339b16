/*
 * Request body for the date-range query. StartDate and EndDate are raw strings that the controller
 * parses, and either can be left empty to keep that side of the range open.
 */
using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Daily.ViewModel
{
    /// <summary>
    /// 查询日常目标日期模型
    /// </summary>
    public class QueryDailyTargetDateModel
    {
        [JsonProperty("ledgerID")]
        public string LedgerID { get; set; }
        [JsonProperty("pointID")]
        public string PointID { get; set; }
        [JsonProperty("startDate")]
        public string StartDate { get; set; }
        [JsonProperty("endDate")]
        public string EndDate { get; set; }
    }
}
