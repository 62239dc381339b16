using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 检测点目标区域模板
    /// </summary>
    public class InspectPointTargetModel
    {
        /// <summary>
        /// An empty list means a target with no rules serializes "rules" as []. An explicit null
        /// for "rules" in the JSON still sets it to null.
        /// </summary>
        public InspectPointTargetModel()
        {
            DefectRuleList = new List<DiagnosisRuleModel>();
        }

        /// <summary>
        /// 目标Id
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 这个辐射率是测温的辐射率
        /// </summary>
        [JsonProperty("emissivity")]
        public float Emissivity { get; set; }

        /// <summary>
        /// X坐标
        /// </summary>
        [JsonProperty("x")]
        public float X { get; set; }

        /// <summary>
        /// Y坐标
        /// </summary>
        [JsonProperty("y")]
        public float Y { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        [JsonProperty("height")]
        public float Height { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        [JsonProperty("width")]
        public float Width { get; set; }

        /// <summary>
        /// 独立规则是否应用限制规则
        /// </summary>
        [JsonProperty("independentEnable")]
        public bool IndependentEnable { get; set; }

        /// <summary>
        /// 检测规则
        /// </summary>
        [JsonProperty("rules")]
        public List<DiagnosisRuleModel> DefectRuleList { get; set; }
    }
}
