using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Overview.ViewModel
{
    /// <summary>
    /// Query by ledger, narrowed by Location and Device. StartDate and EndDate are plain strings.
    /// Nothing here parses them or checks that start precedes end, so that falls to the consumer.
    /// </summary>
    public class QueryLedgerDailyDateModel
    {
        /// <summary>
        /// 台账ID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string LedgerID { set; get; }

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
        /// 起始时间
        /// </summary>
        [JsonProperty("startDate")]
        public string StartDate { set; get; }

        /// <summary>
        /// 截止时间
        /// </summary>
        [JsonProperty("endDate")]
        public string EndDate { set; get; }
    }

    /// <summary>
    /// Narrows to one point within a ledger instead of by location and device.
    /// </summary>
    public class QueryLedgerTargetDateModel
    {
        /// <summary>
        /// 台账ID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string LedgerID { set; get; }

        /// <summary>
        /// 点位ID
        /// </summary>
        [JsonProperty("pointID")]
        public string PointID { set; get; }

        /// <summary>
        /// 起始时间
        /// </summary>
        [JsonProperty("startDate")]
        public string StartDate { set; get; }

        /// <summary>
        /// 截止时间
        /// </summary>
        [JsonProperty("endDate")]
        public string EndDate { set; get; }
    }

    /// <summary>
    /// Ledger-wide date range with no further filter.
    /// </summary>
    public class QueryLedgerDateModel
    {
        /// <summary>
        /// 台账ID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string LedgerID { set; get; }

        /// <summary>
        /// 起始时间
        /// </summary>
        [JsonProperty("startDate")]
        public string StartDate { set; get; }

        /// <summary>
        /// 截止时间
        /// </summary>
        [JsonProperty("endDate")]
        public string EndDate { set; get; }
    }

    /// <summary>
    /// Date range alone, with no ledger ID.
    /// </summary>
    public class QueryDateModel
    {
        /// <summary>
        /// 起始时间
        /// </summary>
        [JsonProperty("startDate")]
        public string StartDate { set; get; }

        /// <summary>
        /// 截止时间
        /// </summary>
        [JsonProperty("endDate")]
        public string EndDate { set; get; }
    }
}
