/*
 * Request body for adding a device to an existing ledger: the JSON keys ledgerID, location and
 * device bind to the ledger ID, the location and the device details.
 */
using Newtonsoft.Json;
using System.Web;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 在台账中添加设备请求数据数据模型
    /// </summary>
    public class AddDeviceInfoModel
    {
        [JsonProperty("ledgerID")]
        public string LedgerID { get; set; }

        /// <summary>
        /// 添加已存在的location
        /// </summary>
        [JsonProperty("location")]
        public LocationInfoModel LocationInfo { get; set; }

        [JsonProperty("device")]
        public DeviceInfoModel DeviceInfo { get; set; }
    }
}
