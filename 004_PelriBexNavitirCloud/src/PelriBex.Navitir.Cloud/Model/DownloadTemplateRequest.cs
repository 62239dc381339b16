/*
 * Holds a site id and a list of point ids, serialized with Newtonsoft.Json under the names siteId
 * and pointIdList.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelriBex.Navitir.Cloud.Model
{
    /// <summary>
    /// 下载模板请求
    /// </summary>
    public class DownloadTemplateRequest
    {
        /// <summary>
        /// 台账 Id
        /// </summary>
        [JsonProperty("siteId")]
        public string SiteId { get; set; }

        /// <summary>
        /// 点Id数组
        /// </summary>
        [JsonProperty("pointIdList")]
        public List<string> PointIdList { get; set; }

        public DownloadTemplateRequest()
        {
            // Starting with an empty list lets callers add ids at once, and it serializes as an
            // empty array rather than null.
            PointIdList = new List<string>();
        }
    }
}
