/*
 * Binds the create-ledger JSON keys site, location and device; EditLedgerController.Add requires
 * the site and device names.
 */
using Newtonsoft.Json;
using System.Web;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 创建台账请求数据数据模型
    /// </summary>
    public class AddLedgerInfoModel
    {
        [JsonProperty("site")] public SiteInfoModel LedgerInfo { get; set; }
        [JsonProperty("location")] public LocationInfoModel LocationInfo { get; set; }

        [JsonProperty("device")]
        public DeviceInfoModel DeviceInfo { get; set; }
    }
}
