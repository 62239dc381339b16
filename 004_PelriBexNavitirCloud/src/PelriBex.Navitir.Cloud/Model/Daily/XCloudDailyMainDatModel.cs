/*
 * Wraps the list of inspection record path entries returned when inspection tasks are downloaded.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PelriBex.Navitir.Cloud.Model.Daily
{
    /// <summary>
    /// 下载点检任务的主数据
    /// </summary>
    public class XCloudDailyMainDatModel
    {
        public XCloudDailyMainDatModel()
        {
            // Starting with an empty list lets callers add entries without a null check.
            DailyTasks = new List<XCloudDailyDatPathModel>();
        }

        [JsonProperty("dailyTasks")]
        public List<XCloudDailyDatPathModel> DailyTasks { get; set; }
    }
}
