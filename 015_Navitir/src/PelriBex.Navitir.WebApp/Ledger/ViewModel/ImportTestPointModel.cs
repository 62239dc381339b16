using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 检测点导入信息
    /// </summary>
    public class ImportTestPointModel
    {
        /// <summary>
        /// 点的id
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// 相位
        /// </summary>
        [JsonProperty("phase")]
        public string Phase { get; set; }

        /// <summary>
        /// 部件名称
        /// </summary>
        [JsonProperty("part")]
        public string Part { get; set; }

        /// <summary>
        /// 是否有模板
        /// </summary>
        [JsonProperty("haveTemplate")]
        public bool HaveTemplate { get; set; }
    }
}
