using Newtonsoft.Json;

namespace PelriBex.Navitir.Cloud.Model.Daily
{
    /// <summary>
    /// 点检信息上传预检查
    /// </summary>
    public class UploadCheckRequestModel
    {
        /// <summary>
        /// 点检记录ID
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// 点检结果编辑时间
        /// </summary>
        [JsonProperty("updateTicks")]
        public long UpdateTicks { get; set; }
    }
}
