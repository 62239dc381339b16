using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 设置模板图片的请求数据模型
    /// </summary>
    public class TemplateImageRequestModel
    {
        /// <summary>
        /// 台账ID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string LedgerID { get; set; }

        /// <summary>
        /// 检测点ID
        /// </summary>
        [JsonProperty("pointID")]
        public string PointID { get; set; }

        /// <summary>
        /// IR图图像数据
        /// </summary>
        [JsonProperty("irImage")]
        public string IRImageData { get; set; }
    }
}
