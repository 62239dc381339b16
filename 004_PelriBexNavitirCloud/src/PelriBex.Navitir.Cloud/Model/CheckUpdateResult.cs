using Newtonsoft.Json;
using System;

namespace PelriBex.Navitir.Cloud.Model
{
    /// <summary>
    /// 检查更新返回结果
    /// </summary>
    public class CheckUpdateResult
    {
        /// <summary>
        /// 版本
        /// </summary>
        [JsonProperty("version")]
        public string Version { get; set; }

        /// <summary>
        /// 更新日志
        /// </summary>
        [JsonProperty("log")]
        public string Log { get; set; }

        /// <summary>
        /// 更新包下载地址
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }

        /// <summary>
        /// 文件大小
        /// </summary>
        [JsonProperty("size")]
        public string Size { get; set; }

        /// <summary>
        /// 更新日期
        /// </summary>
        [JsonProperty("uploadDate")]
        public string UploadDate { get; set; }
    }
}
