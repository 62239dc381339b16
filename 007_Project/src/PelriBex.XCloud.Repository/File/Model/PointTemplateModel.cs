using System.Collections.Generic;
using Newtonsoft.Json;

namespace PelriBex.XCloud.Repository.File.Model
{
    /// <summary>
    /// 巡视点三维模型文件json格式
    /// </summary>
    public class PointTemplateModel
    {
        /// <summary>
        /// 可见光点云文件路径(orb)
        /// </summary>
        [JsonProperty("dcPath")]
        public string DCPath { get; set; }

        /// <summary>
        /// 红外点云文件路径(ir)
        /// </summary>
        [JsonProperty("irPath")]
        public string IRPath { get; set; }

        /// <summary>
        /// 可见光相片文件路径(png)
        /// </summary>
        [JsonProperty("orbPath")]
        public string ORBPath { get; set; }

        /// <summary>
        /// 更新ticks(解决增量文件路径相同)
        /// </summary>
        [JsonProperty("updateTicks")]
        public long UpdateTicks { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        [JsonProperty("updateDate")]
        public string UpdateDate { get; set; }

        /// <summary>
        /// 状态(1:未编辑,2:已编辑)
        /// </summary>
        [JsonProperty("templateState")]
        public int TemplateState { get; set; }

        /// <summary>
        /// 巡视点检测目标
        /// </summary>
        [JsonProperty("itemROIs")]
        public List<DetectionTargetModel> DetectionTargetList { get; set; }

    }
}
