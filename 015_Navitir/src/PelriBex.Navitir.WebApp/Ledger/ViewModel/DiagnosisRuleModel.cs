using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 检测点检测规则
    /// </summary>
    public class DiagnosisRuleModel
    {
        /// <summary>
        /// 描述
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// 启用检测
        /// </summary>
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        /// <summary>
        /// 级别(启用检测为true时值有效)
        /// </summary>
        [JsonProperty("level")]
        public int Level { get; set; }

        /// <summary>
        /// 规则(启用检测为true时值有效)
        /// </summary>
        [JsonProperty("threshold")]
        public float Rule { get; set; }
    }
}
