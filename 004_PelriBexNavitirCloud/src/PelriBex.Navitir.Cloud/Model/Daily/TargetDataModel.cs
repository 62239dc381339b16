/*
 * One analysed target of an inspection result: its defect verdicts from both the system and the
 * user, its emissivity and its temperature range, bound by Newtonsoft.Json to the listed keys.
 */
using Newtonsoft.Json;

namespace PelriBex.Navitir.Cloud.Model.Daily
{
    /// <summary>
    /// 点检结果目标内容
    /// </summary>
    public class TargetDataModel
    {
        /// <summary>
        /// The id is an int here, while TargetModel keeps its id as a string, so code handling both
        /// must convert between them.
        /// </summary>
        [JsonProperty("id")]
        public int ID { get; set; }

        [JsonProperty("userDefectType")]
        public int UserDefectType { get; set; }

        [JsonProperty("userDefectText")]
        public string UserDefectText { get; set; }

        [JsonProperty("emissivity")]
        public float Emissivity { get; set; }

        [JsonProperty("independentEnable")]
        public bool IndependentEnable { get; set; }

        /// <summary>
        /// 目标最高温
        /// </summary>
        [JsonProperty("maxTemperature")]
        public float MaxTemperature { get; set; }

        /// <summary>
        /// 目标最低温
        /// </summary>
        [JsonProperty("minTemperature")]
        public float MinTemperature { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("systemDefectType")]
        public int SystemDefectType { get; set; }

        [JsonProperty("systemDefectText")]
        public string SystemDefectText { get; set; }
    }
}
