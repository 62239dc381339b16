using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 设置模板图片的返回数据模型
    /// </summary>
    public class TemplateImageResponseModel
    {
        /// <summary>
        /// 宽度
        /// </summary>
        [JsonProperty("width")]
        public int Width { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        [JsonProperty("height")]
        public int Height { get; set; }

        /// <summary>
        /// 检测点id
        /// </summary>
        [JsonProperty("pointID")]
        public string PointID { get; set; }

        /// <summary>
        /// DC图图像数据
        /// </summary>
        [JsonProperty("dcImage")]
        public string DcImageData { get; set; }

        /// <summary>
        /// IR图图像数据
        /// </summary>
        [JsonProperty("irImage")]
        public string IrImageData { get; set; }

        /// <summary>
        /// 云图显示模式 0：IR；1：DC；2：Fusion；3：Pip;
        /// </summary>
        [JsonProperty("viewModel")]
        public int ViewModel { get; set; }
        /// <summary>
        /// 文件缓存id
        /// </summary>
        [JsonProperty("fileCacheId")]
        public string FileCacheId { get; set; }
    }
}
