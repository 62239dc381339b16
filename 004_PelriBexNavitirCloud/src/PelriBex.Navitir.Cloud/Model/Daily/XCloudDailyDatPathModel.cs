using Newtonsoft.Json;

namespace PelriBex.Navitir.Cloud.Model.Daily
{
    public class XCloudDailyDatPathModel
    {
        /// <summary>
        /// 点检记录Id
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// 台账Id
        /// </summary>
        [JsonProperty("siteId")]
        public string SiteId { get; set; }

        /// <summary>
        /// 测点Id
        /// </summary>
        [JsonProperty("pointId")]
        public string PointId { get; set; }

        /// <summary>
        /// 可见光照片路径
        /// </summary>
        [JsonProperty("dcPath")]
        public string DCPath { get; set; }

        /// <summary>
        /// 红外照片路径
        /// </summary>
        [JsonProperty("irPath")]
        public string IRPath { get; set; }

        /// <summary>
        /// 测点数据路径
        /// </summary>
        [JsonProperty("datPath")]
        public string DatPath { get; set; }
    }
}
