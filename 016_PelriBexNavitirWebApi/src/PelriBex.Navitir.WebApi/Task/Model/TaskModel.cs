using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApi.Task.Model
{
    /// <summary>
    /// 任务模型
    /// </summary>
    public  class TaskModel
    {
        /// <summary>
        /// 工作计划Id
        /// </summary>
        [JsonProperty("siteId")]
        public string SiteId { get; set; }

        /// <summary>
        /// 工作计划名称
        /// </summary>
        [JsonProperty("siteName")]
        public string SiteName { get; set; }

        /// <summary>
        /// 任务Id
        /// </summary>
        [JsonProperty("taskId")]
        public string TaskId { get; set; }

        /// <summary>
        /// 任务名称
        /// </summary>
        [JsonProperty("taskName")]
        public string TaskName { get; set; }
        /// <summary>
        /// 任务创建时间
        /// </summary>
        [JsonProperty("createdTime")]
        public string CreatedTime { get; set; }
    }
}
