/*
 * Statistics views for a site that reuse DiagnosisStatisticalModel for both task totals and daily
 * totals. ViewLedgerStatisticalVO holds both kinds, while the daily view and the task view hold
 * one each; every view writes the site identifier under the JSON name siteId.
 */
using PelriBex.Navitir.WebApi.Model.Dto;
using PelriBex.Navitir.WebApi.Task.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApi.Overview.Model
{
    public class ViewLedgerStatisticalVO
    {
        [JsonProperty("siteName")]
        public string SiteName { get; set; }
        /// <summary>
        /// The property is named ID here but SiteID in the sibling views; both serialize as siteId.
        /// </summary>
        [JsonProperty("siteId")]
        public string ID { get; set; }
        [JsonProperty("taskStatisticsInfo")]
        public DiagnosisStatisticalModel TaskOverviewInfo { get; set; }
        [JsonProperty("dailyStatisticsInfo")]
        public DiagnosisStatisticalModel DailyOverviewInfo { get; set; }
        [JsonProperty("inspectionPointInfos")]
        public List<PointStatisticalDto> InspectionPointInfos { get; set; }
    }

    public class ViewDailyStatisticalVO
    {
        [JsonProperty("siteName")]
        public string SiteName { get; set; }
        [JsonProperty("siteId")]
        public string SiteID { get; set; }
        /// <summary>
        /// The lowercase property name does not affect the JSON, which uses dailyStatisticsInfo.
        /// </summary>
        [JsonProperty("dailyStatisticsInfo")]
        public DiagnosisStatisticalModel dailyOverviewInfo { get; set; }
        [JsonProperty("inspectionPointInfos")]
        public List<PointDailyStatisticalDto> InspectionPointInfos { get; set; }
    }

    /// <summary>
    /// The per-task view has no point list, only the task's name, its id and its totals.
    /// </summary>
    public class ViewTaskStatisticalVO
    {
        [JsonProperty("siteName")]
        public string SiteName { get; set; }
        [JsonProperty("siteId")]
        public string SiteID { get; set; }
        [JsonProperty("taskName")]
        public string TaskName { get; set; }
        [JsonProperty("taskId")]
        public string TaskId { get; set; }
        [JsonProperty("taskStatisticsInfo")]
        public DiagnosisStatisticalModel TaskOverviewInfo { get; set; }
    }
}
