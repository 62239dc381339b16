using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Daily.ViewModel
{
    /// <summary>
    /// 巡视目标模型信息实体类
    /// </summary>
    public class DailyTargetInfoModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// 巡视数据ID
        /// </summary>
        [JsonProperty("dailyID")]
        public string DailyID { get; set; }

        /// <summary>
        /// 最高温度
        /// </summary>
        [JsonProperty("maxTemperature")]
        public float MaxTemperature { get; set; }

        /// <summary>
        /// 最低温度
        /// </summary>
        [JsonProperty("minTemperature")]
        public float MinTemperature { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 系统缺陷类型
        /// </summary>
        [JsonProperty("systemDefectType")]
        public int SystemDefectType { get; set; }

        /// <summary>
        /// 用户缺陷类型
        /// </summary>
        [JsonProperty("userDefectType")]
        public int UserDefectType { get; set; }
    }
}
