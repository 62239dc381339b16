using System.Collections.Generic;
using Newtonsoft.Json;

namespace PelriBex.Navitir.Device.File.Model
{
    /// <summary>
    /// 钉模板Model
    /// </summary>
    public class PointTemplateModel
    {
        /// <summary>
        /// 可见光路径
        /// </summary>
        [JsonProperty(PropertyName = "dcPath")]
        public string DCPath { get; set; }

        /// <summary>
        /// 红外路径
        /// </summary>
        [JsonProperty(PropertyName = "irPath")]
        public string IRPath { get; set; }

        /// <summary>
        /// ORB路径
        /// </summary>
        [JsonProperty(PropertyName = "orbPath")]
        public string ORBPath { get; set; }

        /// <summary>
        /// 模板更新日期
        /// </summary>
        [JsonProperty(PropertyName = "updateTicks")]
        public long UpdateTicks { get; set; }

        /// <summary>
        /// 模板ROI列表
        /// </summary>
        [JsonProperty(PropertyName = "itemROIs")]
        public List<DetectionTargetModel> DetectionTargetList { get; set; }
    }
}
