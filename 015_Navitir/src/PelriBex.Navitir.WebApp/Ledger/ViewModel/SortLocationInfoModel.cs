/*
 * Request body for reordering: locations lists the encoded name of every location, in the new
 * order.
 */
using Newtonsoft.Json;
using System.Web;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 根据拖动重排Location请求数据数据模型
    /// </summary>
    public class SortLocationInfoModel
    {
        [JsonProperty("ledgerID")]
        public string LedgerID { get; set; }

        [JsonProperty("locations")]
        public string[] Locations { get; set; }
    }
}
