/*
 * One point's answer after a ledger upload: its id, the server's template timestamp, and whether
 * its template must be uploaded.
 */
using Newtonsoft.Json;

namespace PelriBex.Navitir.Cloud.Model
{
    /// <summary>
    /// 用于上传台账后返回需要上传的模板
    /// </summary>
    public class NeedUploadTemplatePoint
    {
        [JsonProperty("id")]
        public string PointID { get; set; }

        [JsonProperty("templateUpdateTicks")]
        public long TemplateUpdateTicks { get; set; }

        /// <summary>
        /// 是否需要更新模板
        /// </summary>
        [JsonProperty("needUpdateModel")]
        public bool NeedUpdate { get; set; }
    }
}
