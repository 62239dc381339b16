/*
 * Request body for one page of a point's inspection records. The constructor fills in the paging
 * defaults, and callers set the shoot-date range as strings.
 */
using Newtonsoft.Json;

namespace PelriBex.Navitir.Cloud.Model.Daily
{
    /// <summary>
    /// 获取测点的点检记录分页请求体
    /// </summary>
    public class PointDailyInspectDataRequest
    {
        /// <summary>
        /// 站点Id
        /// </summary>
        [JsonProperty("siteId")]
        public string SiteId { get; set; }

        /// <summary>
        /// 点位Id
        /// </summary>
        [JsonProperty("pointId")]
        public string PointId { get; set; }

        /// <summary>
        /// 开始拍摄时间
        /// </summary>
        [JsonProperty("startShootDate")]
        public string StartShootDate { get; set; }

        /// <summary>
        /// 结束拍摄时间
        /// </summary>
        [JsonProperty("endShootDate")]
        public string EndShootDate { get; set; }

        /// <summary>
        /// 当前页码，第一页为1
        /// </summary>
        [JsonProperty("currentPage")]
        public int CurrentPage { get; set; }

        /// <summary>
        /// 每页数据数量，默认为2000
        /// </summary>
        [JsonProperty("pageSize")]
        public int PageSize { get; set; }

        public PointDailyInspectDataRequest(string siteId,string PointId)
        {
            // Pages start at 1, so page 2 at the default size of 2000 covers records 2001 to 4000.
            this.CurrentPage = 1;
            this.PageSize = 2000;
            this.SiteId = siteId;
            // The parameter has the same name as the property, so this. is what makes the value
            // land in the property rather than being assigned back to the parameter.
            this.PointId = PointId;
        }
    }
}
