/*
 * Describes one target object inside a thermal image for JSON reading and writing with
 * Newtonsoft.Json. It holds its emissivity settings, its diagnosis rules and a rectangle given by
 * X, Y, Width and Height. The lowercase JSON keys are fixed by the attributes, so renaming a C#
 * property leaves the file format unchanged.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PelriBex.Navitir.Device.File.Model
{
    /// <summary>
    /// 待测物体Model
    /// </summary>
    public class DetectionTargetModel
    {
        /// <summary>
        /// Nothing generates an Id here, unlike LedgerDatFileModel, so it stays null unless the
        /// JSON or a caller supplies one.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// 发射率
        /// </summary>
        [JsonProperty(PropertyName = "emissivity")]
        public float Emissivity { get; set; }

        /// <summary>
        /// 是否启用独立发射率
        /// </summary>
        [JsonProperty(PropertyName = "independentEnable")]
        public bool IndependentEnable { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// 诊断规则列表
        /// </summary>
        [JsonProperty(PropertyName = "rules")]
        public List<DiagnosisRuleModel> DefectRuleList { get; set; }

        /// <summary>
        /// X方向位置
        /// </summary>
        [JsonProperty(PropertyName = "x")]
        public float X { get; set; }

        /// <summary>
        /// Y方向位置
        /// </summary>
        [JsonProperty(PropertyName = "y")]
        public float Y { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        [JsonProperty(PropertyName = "height")]
        public float Height { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        [JsonProperty(PropertyName = "width")]
        public float Width { get; set; }
    }
}
