using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 模板图像缓存数据模型
    /// </summary>
    public class TemplateImageCacheModel
    {
        /// <summary>
        /// 缓存ID
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// IR图文件名
        /// </summary>
        public string IRFilePath { get; set; }

        /// <summary>
        /// DC图文件名
        /// </summary>
        public string DCFilePath { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// 显示模式
        /// </summary>
        public int ViewModel { get; set; }
    }
}
