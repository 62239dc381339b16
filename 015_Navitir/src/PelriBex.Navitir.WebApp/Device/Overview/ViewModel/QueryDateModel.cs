/*
 * JSON models for query endpoints, binding camelCase keys to string properties. Every model
 * carries a serial number and start and end dates. They differ in how far they narrow the query:
 * not at all, by ledger, by ledger plus location and device, or by ledger plus point.
 */
using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Device.Overview.ViewModel
{
    /// <summary>
    /// 查询起止时间Model
    /// </summary>
    public class QueryDateModel
    {
        [JsonProperty("serialNumber")]
        public string SerialNumber { set; get; }

        /// <summary>
        /// Kept as a string, so no date format is enforced here; parsing and validation fall to
        /// whatever consumes the model.
        /// </summary>
        [JsonProperty("startDate")]
        public string StartDate { set; get; }

        [JsonProperty("endDate")]
        public string EndDate { set; get; }
    }

    /// <summary>
    /// QueryLedgerDailyDateModel
    /// </summary>
    public class QueryLedgerDailyDateModel
    {
        [JsonProperty("serialNumber")]
        public string SerialNumber { set; get; }


        [JsonProperty("ledgerID")]
        public string LedgerID { set; get; }

        /// <summary>
        /// Location and Device are free-text strings bound as given, with no lookup or validation
        /// here.
        /// </summary>
        [JsonProperty("location")]
        public string Location { set; get; }

        [JsonProperty("device")]
        public string Device { set; get; }

        [JsonProperty("startDate")]
        public string StartDate { set; get; }

        [JsonProperty("endDate")]
        public string EndDate { set; get; }
    }

    public class QueryLedgerDateModel
    {
        [JsonProperty("serialNumber")]
        public string SerialNumber { set; get; }


        [JsonProperty("ledgerID")]
        public string LedgerID { set; get; }


        [JsonProperty("startDate")]
        public string StartDate { set; get; }

        [JsonProperty("endDate")]
        public string EndDate { set; get; }
    }

    public class QueryLedgerTargetDateModel
    {
        [JsonProperty("serialNumber")]
        public string SerialNumber { set; get; }


        [JsonProperty("ledgerID")]
        public string LedgerID { set; get; }


        /// <summary>
        /// Selects a single point within the ledger named by LedgerID.
        /// </summary>
        [JsonProperty("pointID")]
        public string PointID { set; get; }


        [JsonProperty("startDate")]
        public string StartDate { set; get; }

        /// <summary>
        /// An empty or missing value binds as null, because no default is set.
        /// </summary>
        [JsonProperty("endDate")]
        public string EndDate { set; get; }
    }
}
