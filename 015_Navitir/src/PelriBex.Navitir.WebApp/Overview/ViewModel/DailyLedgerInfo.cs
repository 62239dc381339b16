using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp.Overview.ViewModel
{
    using Newtonsoft.Json;

    /// <summary>
    /// Per-target summary: six status counts, plus one entry per day under "details". It shares the
    /// "details" key with DailyLedgerInfoModel but holds DailyPointTargetInfoModel items, so a
    /// client must know which endpoint sent the payload to read the list. Nothing here ties the
    /// top-level counts to the sum of the entries. The list is null unless set, and a null list
    /// serializes as "details": null.
    /// </summary>
    public class DailyTargetInfoModel
    {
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
        /// 按天分类的点位列表
        /// </summary>
        [JsonProperty("details")]
        public List<DailyPointTargetInfoModel> DailyPointTargetInfoList { set; get; }
    }

    /// <summary>
    /// Same wire shape as DailyTargetInfoModel, except that "details" holds DailyPointInfoModel
    /// rows keyed by point rather than by day. JSON names come from the attributes. Renaming a C#
    /// property leaves the payload unchanged, but editing an attribute string breaks any client
    /// reading that key.
    /// </summary>
    public class DailyLedgerInfoModel
    {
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
        /// 按点位分类的点位列表
        /// </summary>
        [JsonProperty("details")]
        public List<DailyPointInfoModel> DailyPointInfoList { set; get; }
    }
    /// <summary>
    /// 设备目标各日统计数据（按设备划分）
    /// </summary>
    public class DailyPointTargetInfoModel
    {
        /// <summary>
        /// 设备名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { set; get; }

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
    /// One row per point. Location, Device, Phase and Part are free strings with no validation
    /// here, and a missing value stays null. Status counts default to 0 when their key is absent on
    /// input.
    /// </summary>
    public class DailyPointInfoModel
    {
        /// <summary>
        /// 点位ID
        /// </summary>
        [JsonProperty("pointID")]
        public string PointID { set; get; }

        /// <summary>
        /// 地点
        /// </summary>
        [JsonProperty("location")]
        public string Location { set; get; }

        /// <summary>
        /// 设备
        /// </summary>
        [JsonProperty("device")]
        public string Device { set; get; }

        /// <summary>
        /// 相序
        /// </summary>
        [JsonProperty("phase")]
        public string Phase { set; get; }

        /// <summary>
        /// 元件
        /// </summary>
        [JsonProperty("part")]
        public string Part { set; get; }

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
}
