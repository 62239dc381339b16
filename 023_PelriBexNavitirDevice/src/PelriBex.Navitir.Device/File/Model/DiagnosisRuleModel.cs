using Newtonsoft.Json;

namespace PelriBex.Navitir.Device.File.Model
{
    /// <summary>
    /// 诊断规则Model
    /// </summary>
    public class DiagnosisRuleModel
    {
        /// <summary>
        /// 描述
        /// </summary>
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// 是否可用
        /// </summary>
        [JsonProperty(PropertyName = "enable")]
        public bool Enable { get; set; }

        /// <summary>
        /// 级别
        /// </summary>
        [JsonProperty(PropertyName = "level")]
        public int Level { get; set; }

        /// <summary>
        /// 规则
        /// </summary>
        [JsonProperty(PropertyName = "rule")]
        public string Rule { get; set; }
    }
}
