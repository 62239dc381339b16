using PelriBex.Navitir.WebApi.Model.Dto;
using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApi.Task.Model
{
    /// <summary>
    /// 巡检点任务统计
    /// </summary>
    public class PointStatisticalDto
    {
        /// <summary>
        /// 巡检点Id
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// 巡检任务统计
        /// </summary>
        [JsonProperty("taskStatisticsInfo")]
        public DiagnosisStatisticalModel TaskOverviewInfo { get; set; }

        /// <summary>
        /// 巡检点本日统计
        /// </summary>
        [JsonProperty("dailyStatisticsInfo")]
        public DiagnosisStatisticalModel DailyOverviewInfo { get; set; }
    }
    /// <summary>
    /// 巡检点本日巡维统计
    /// </summary>
    public class PointDailyStatisticalDto
    {
        /// <summary>
        /// 巡检点Id
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }
        /// <summary>
        /// 巡检点本日统计
        /// </summary>
        [JsonProperty("dailyStatisticsInfo")]
        public DiagnosisStatisticalModel DailyOverviewInfo { get; set; }
    }
}
