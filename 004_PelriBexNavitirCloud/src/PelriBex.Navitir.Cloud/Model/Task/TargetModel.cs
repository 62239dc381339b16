/*
 * Describes one analysed target of a task record; it is the element type of the TargetList in
 * CloudTaskDataItemModel, read from itemROIs. It carries the target's name, emissivity,
 * temperature range, and both the system and user defect verdicts.
 */
using Newtonsoft.Json;

namespace PelriBex.Navitir.Cloud.Model.Task
{
    /// <summary>
    /// 目标信息
    /// </summary>
    public class TargetModel
    {
        /// <summary>
        /// Ids are strings here, unlike the int id in TargetDataModel.
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        [JsonProperty("taskItemId")]
        public string TaskItemId { get; set; }

        /// <summary>
        /// The enable flag below is typed as a string, unlike the bool in TargetDataModel, so
        /// callers must interpret its text themselves.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 独立判断使能
        /// </summary>
        [JsonProperty("independentEnable")]
        public string IndependentEnable { get; set; }

        /// <summary>
        /// 发射率
        /// </summary>
        [JsonProperty("emissivity")]
        public float Emissivity { get; set; }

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

        /// <summary>
        /// 系统缺陷结论 
        /// </summary>
        [JsonProperty("systemDefectType")]
        public int SystemDefectType { get; set; }

        /// <summary>
        /// 系统缺陷文字
        /// </summary>
        [JsonProperty("systemDefectText")]
        public string SystemDefectText { get; set; }

        /// <summary>
        /// 用户缺陷缺陷结论
        /// </summary>
        [JsonProperty("userDefectType")]
        public int UserDefectType { get; set; }

        /// <summary>
        /// 用户缺陷缺陷文字
        /// </summary>
        [JsonProperty("userDefectText")]
        public string UserDefectText { get; set; }
    }
}
