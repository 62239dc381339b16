using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Daily.ViewModel
{
    /// <summary>
    /// 巡视数据设备信息模型
    /// </summary>
    public class InspectTargetModel
    {
        /// <summary>
        /// Location starts out non-null, so a body without "location" still gives a usable object
        /// with all-zero coordinates.
        /// </summary>
        public InspectTargetModel()
        {
            TargetLocation = new TargetLocationModel();
        }

        /// <summary>
        /// 巡视目标数据ID
        /// </summary>
        [JsonProperty("taskItemID")]
        public string TaskItemID { get; set; }
        /// <summary>
        /// 目标ID
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// 独立测温开关
        /// </summary>
        [JsonProperty("independentEnable")]
        public bool IndependentEnable { get; set; }
        /// <summary>
        /// 发射率
        /// </summary>
        [JsonProperty("emissivity")]
        public float Emissivity { get; set; }
        /// <summary>
        /// 最高温
        /// </summary>
        [JsonProperty("maxTemperature")]
        public float MaxTemperature { get; set; }
        /// <summary>
        /// 最低温
        /// </summary>
        [JsonProperty("minTemperature")]
        public float MinTemperature { get; set; }
        /// <summary>
        /// 系统缺陷类型
        /// </summary>
        [JsonProperty("systemDefectType")]
        public int SystemDefectType { get; set; }

        /// <summary>
        /// 系统缺陷文本
        /// </summary>
        [JsonProperty("systemDefectText")]
        public string SystemDefectText { get; set; }
        /// <summary>
        /// 用户缺陷类型
        /// </summary>
        [JsonProperty("userDefectType")]
        public int UserDefectType { get; set; }

        /// <summary>
        /// 用户缺陷文本
        /// </summary>
        [JsonProperty("userDefectText")]
        public string UserDefectText { get; set; }
        /// <summary>
        /// 目标位置
        /// </summary>
        [JsonProperty("location")]
        public TargetLocationModel TargetLocation { get; set; }
    }
}
