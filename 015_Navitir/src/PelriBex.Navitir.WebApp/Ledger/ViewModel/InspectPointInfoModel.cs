using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 检测点信息
    /// </summary>
    public class InspectPointInfoModel
    {
        /// <summary>
        /// 检测点id
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// 部件名称
        /// </summary>
        [JsonProperty("part")]
        public string Part { get; set; }

        /// <summary>
        /// 相位
        /// </summary>
        [JsonProperty("phase")]
        public string Phase { get; set; }

        /// <summary>
        /// 是否有模板 true：有；false：没有
        /// </summary>
        [JsonProperty("haveTemplate")]
        public bool HaveTemplate { get; set; }
    }
}
