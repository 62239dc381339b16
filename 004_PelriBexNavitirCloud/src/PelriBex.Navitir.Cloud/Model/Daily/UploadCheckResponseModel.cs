using Newtonsoft.Json;

namespace PelriBex.Navitir.Cloud.Model.Daily
{
    /// <summary>
    /// 点检信息上传预检查
    /// </summary>
    public class UploadCheckResponseModel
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

        /// <summary>
        /// 服务端保存的编辑时间
        /// </summary>
        [JsonProperty("savedUpdateTicks")]
        public long? SavedUpdateTicks { get; set; }

        /// <summary>
        /// 操作码：0不需做任何处理，1消息提示，2原始数据有修改
        /// </summary>
        [JsonProperty("operation")]
        public int Operation { get; set; }

    }
}
