using Newtonsoft.Json;
using System.Collections.Generic;
using PelriBex.Navitir.Cloud.Model.Task;

namespace PelriBex.Navitir.Cloud.Model.Daily
{
    /// <summary>
    /// 异步数据---点检结果信息
    /// </summary>
    public class DailyInspectDataModel
    {
        /// <summary>
        /// 点检记录ID
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// 点检记录目标所属标注测点ID
        /// </summary>
        [JsonProperty("pointId")]
        public string PointId { get; set; }

        /// <summary>
        /// 点检时间
        /// </summary>
        [JsonProperty("shootDate")]
        public string ShootDate { get; set; }

        /// <summary>
        /// 点检记录信息数据所属[台账]ID
        /// </summary>
        [JsonProperty("siteId")]
        public string SiteId { get; set; }

        /// <summary>
        /// 红外图片path，台账和点检都使用该字段
        /// </summary>
        [JsonProperty("irPath")]
        public string IRPath { get; set; }

        /// <summary>
        /// 真彩图片path，台账和点检都使用该字段
        /// </summary>
        [JsonProperty("dcPath")]
        public string DCPath { get; set; }

        /// <summary>
        /// 更新时间的时间戳
        /// </summary>
        [JsonProperty("updateTicks")]
        public long UpdateTicks { get; set; }

        /// <summary>
        /// 红外图谱的测量参数对象
        /// </summary>
        [JsonProperty("measure")]
        public IRMeasureModel Measure { get; set; }

        /// <summary>
        /// 环境温度对象
        /// </summary>
        [JsonProperty("environment")]
        public EnvironmentModel Environment { get; set; }

        /// <summary>
        /// 目标数据集合
        /// </summary>
        [JsonProperty("itemROIs")]
        public List<TargetDataModel> TargetDataList { get; set; }
    }
}
