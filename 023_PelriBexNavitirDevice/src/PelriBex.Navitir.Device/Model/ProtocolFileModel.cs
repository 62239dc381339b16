using PelriBex.Navitir.Types;
using Newtonsoft.Json;

namespace PelriBex.Navitir.Device.Model
{
    /// <summary>
    /// 连接设备传输文件
    /// </summary>
    public class ProtocolFileModel
    {
        /// <summary>
        /// 站点名称
        /// </summary>
        [JsonProperty("SiteName")]
        public string SiteName { get; set; }
        /// <summary>
        /// 文件名
        /// </summary>
        [JsonProperty("FileName")]
        public string FileName { get; set; }
        /// <summary>
        /// 文件类型类型
        /// </summary>
        [JsonProperty("FileType")]
        public ImportFileType FileType { get; set; }
        /// <summary>
        /// 文件大小
        /// </summary>
        [JsonProperty("FileSize")]
        public long FileSize { get; set; }
    }
}
