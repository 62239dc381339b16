using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp.Overview.ViewModel
{
    using Newtonsoft.Json;

    /// <summary>
    /// Status counts for a single inspection point, identified only by PointID. The JSON key for
    /// the third count is "general" while its label reads 异常, so clients must use the key as
    /// written. Absent counts deserialize as 0.
    /// </summary>
    public class InspectPointInfoModel
    {
        /// <summary>
        /// 巡视点ID
        /// </summary>
        [JsonProperty("pointID")]
        public string PointID { set; get; }

        /// <summary>
        /// 设备状态：正常（数量）
        /// </summary>
        [JsonProperty("normal")]
        public int Normal { set; get; }

        /// <summary>
        /// 设备状态：注意（数量）
        /// </summary>
        [JsonProperty("attention")]
        public int Attention { set; get; }

        /// <summary>
        /// 设备状态：异常（数量）
        /// </summary>
        [JsonProperty("general")]
        public int General { set; get; }

        /// <summary>
        /// 设备状态：重要（数量）
        /// </summary>
        [JsonProperty("critical")]
        public int Critical { set; get; }

        /// <summary>
        /// 设备状态：危急（数量）
        /// </summary>
        [JsonProperty("emergency")]
        public int Emergency { set; get; }

        /// <summary>
        /// 设备状态：未知（数量）
        /// </summary>
        [JsonProperty("unknown")]
        public int Unknown { set; get; }

    }

    /// <summary>
    /// Ledger summary with its points nested under "points". CreateDate is carried as a string, so
    /// its format is whatever the producer writes, and nothing here parses it. InspectPointInfoList
    /// is not initialized, so a ledger with no points set serializes as "points": null rather than
    /// an empty array.
    /// </summary>
    public class LedgerInspectPointInfoModel
    {
        /// <summary>
        /// 台账ID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string LedgerID { set; get; }

        /// <summary>
        /// 台账名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { set; get; }

        /// <summary>
        /// 录入时间
        /// </summary>
        [JsonProperty("createDate")]
        public string CreateDate { set; get; }

        /// <summary>
        /// 设备状态：正常（数量）
        /// </summary>
        [JsonProperty("normal")]
        public int Normal { set; get; }

        /// <summary>
        /// 设备状态：注意（数量）
        /// </summary>
        [JsonProperty("attention")]
        public int Attention { set; get; }

        /// <summary>
        /// 设备状态：异常（数量）
        /// </summary>
        [JsonProperty("general")]
        public int General { set; get; }

        /// <summary>
        /// 设备状态：重要（数量）
        /// </summary>
        [JsonProperty("critical")]
        public int Critical { set; get; }

        /// <summary>
        /// 设备状态：危急（数量）
        /// </summary>
        [JsonProperty("emergency")]
        public int Emergency { set; get; }

        /// <summary>
        /// 设备状态：未知（数量）
        /// </summary>
        [JsonProperty("unknown")]
        public int Unknown { set; get; }

        /// <summary>
        /// 按点位分类的台账列表
        /// </summary>
        [JsonProperty("points")]
        public List<InspectPointInfoModel> InspectPointInfoList { set; get; }
    }
}
