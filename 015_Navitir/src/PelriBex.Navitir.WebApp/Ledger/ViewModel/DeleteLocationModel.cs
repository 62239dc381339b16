/*
 * Request body for deleting a location; oldName must be the location's name as StringToBase64
 * encodes it.
 */
using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 删除location数据模型
    /// </summary>
    public class DeleteLocationModel
    {
        [JsonProperty("ledgerID")] public string LedgerID { get; set; }

        /// <summary>
        /// 删除location，名称唯一性
        /// </summary>
        [JsonProperty("oldName")] public string OldName { get; set; }
    }
}
