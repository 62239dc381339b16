using Newtonsoft.Json;

namespace PelriBex.Navitir.Cloud.Model.Task
{
    /// <summary>
    /// 提供下载任务的简要信息
    /// </summary>
    public class CloudTaskInfoModel
    {
        /// <summary>
        /// 地市
        /// </summary>
        [JsonProperty("city")]
        public string City { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonProperty("createDate")]
        public string CreateDate { get; set; }

        /// <summary>
        /// 任务名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 省
        /// </summary>
        [JsonProperty("province")]
        public string Province { get; set; }

        /// <summary>
        /// 站点
        /// </summary>
        [JsonProperty("site")]
        public string Site { get; set; }

        /// <summary>
        /// 站点电压等级
        /// </summary>
        [JsonProperty("voltageGrade")]
        public string SiteVoltageGrade { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        [JsonProperty("unit")]
        public string Unit { get; set; }

        /// <summary>
        /// 用户名称
        /// </summary>
        [JsonProperty("userName")]
        public string UserName { get; set; }

        /// <summary>
        /// 任务id
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// 任务所包含的数据大小，单位KB
        /// </summary>
        [JsonProperty("space")]
        public long Space { get; set; }

        /// <summary>
        /// 任务创建者ID
        /// </summary>
        [JsonProperty("creator")]
        public int Creator { get; set; }

        /// <summary>
        /// 测点个数
        /// </summary>
        [JsonProperty("pointCount")]
        public int InspectPointCount { get; set; }

        /// <summary>
        /// 已完成个数
        /// </summary>
        [JsonProperty("completedPointCount")]
        public int ComplatedCount { get; set; }

        /// <summary>
        /// 正常
        /// </summary>
        [JsonProperty("normal")]
        public int OKCount { get; set; }

        /// <summary>
        /// 需关注
        /// </summary>
        [JsonProperty("attention")]
        public int AttentionCount { get; set; }

        /// <summary>
        /// 一般缺陷
        /// </summary>
        [JsonProperty("general")]
        public int GeneralDefectCount { get; set; }

        /// <summary>
        /// 严重缺陷
        /// </summary>
        [JsonProperty("critical")]
        public int CriticalDefectCount { get; set; }

        /// <summary>
        /// 紧急缺陷
        /// </summary>
        [JsonProperty("emergency")]
        public int EmergencyDefectCount { get; set; }
    }
}
