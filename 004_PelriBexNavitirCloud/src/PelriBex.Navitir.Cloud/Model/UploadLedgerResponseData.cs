using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelriBex.Navitir.Cloud.Model
{
    /// <summary>
    /// 上传台账返回后解析的data数据
    /// </summary>
    public class UploadLedgerResponseData
    {
        /// <summary>
        /// 需要上传点位集合
        /// </summary>
        [JsonProperty("needUploadPoints")]
        public List<NeedUploadTemplatePoint> NeedUploadPointArr { get; set; }
    }
}
