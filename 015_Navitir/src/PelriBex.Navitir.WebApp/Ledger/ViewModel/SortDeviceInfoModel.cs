using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 排序设备的模型
    /// </summary>
    public class SortDeviceInfoModel
    {
        /// <summary>
        /// 站点GUID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string LedgerID { get; set; }
        /// <summary>
        /// 位置名称
        /// </summary>
        [JsonProperty("locationID")]
        public string LocationID { get; set; }

        /// <summary>
        /// 设备列表
        /// </summary>
        [JsonProperty("devices")]
        public string[] Devices { get; set; }
    }
}
