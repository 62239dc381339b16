using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApi.Task.Model
{
    /// <summary>
    /// 任务详细诊断数据
    /// </summary>
    public class DetailDiagnosisDto
    {
        /// <summary>
        /// 红外文件名（相对路径）
        /// </summary>
        [JsonProperty("irFileName")]
        public string IRFileName { get; set; }

        /// <summary>
        /// 红外文件Id
        /// </summary>
        [JsonProperty("irFileId")]
        public string IRFileId { get; set; }

        /// <summary>
        /// 可视光文件名（相对路径）
        /// </summary>
        [JsonProperty("dcFileName")]
        public string DCFileName { get; set; }

        /// <summary>
        /// 可视光文件Id
        /// </summary>
        [JsonProperty("dcFileId")]
        public string DCFileId { get; set; }
        /// <summary>
        /// 巡检时间
        /// </summary>
        [JsonProperty("shotDate")]
        public string ShotDate { get; set; }
    }
}
