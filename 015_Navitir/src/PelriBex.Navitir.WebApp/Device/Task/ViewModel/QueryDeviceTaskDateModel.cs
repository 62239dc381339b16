using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Device.Task.ViewModel
{
    /// <summary>
    /// 获取台账下有方案任务列表
    /// </summary>
    public class QueryDeviceTaskDateModel
    {
        /// <summary>
        /// 设备序列号
        /// </summary>
        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// 台账ID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string LedgerID { get; set; }

        /// <summary>
        /// 起始时间
        /// </summary>
        [JsonProperty("startDate")]
        public string StartDate { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        [JsonProperty("endDate")]
        public string EndDate { get; set; }
    }
}
