using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Daily.ViewModel
{
    /// <summary>
    /// 目标模型信息实体类
    /// </summary>
    public class TargetInfoModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty("id")]
        public int ID { get; set; }

        /// <summary>
        /// 缺陷类型序号
        /// </summary>
        [JsonProperty("userDefectType")]
        public int UserDefectType { get; set; }

        /// <summary>
        /// 缺陷类型文本
        /// </summary>
        [JsonProperty("userDefectText")]
        public string UserDefectText { get; set; }
    }
}
