/*
 * One extra item of a task record, holding a visible-light path, an infrared path and its shot
 * time, all as plain strings.
 */
using Newtonsoft.Json;

namespace PelriBex.Navitir.Cloud.Model.Task
{
    /// <summary>
    /// 外部视频
    /// </summary>
    public class AttachmentModel
    {
        [JsonProperty("dcPath")]
        public string DCPath { get; set; }

        [JsonProperty("irPath")]
        public string IRPath { get; set; }

        /// <summary>
        /// 照片拍摄时间
        /// </summary>
        [JsonProperty("shotDate")]
        public string ShotDate { get; set; }
    }
}
