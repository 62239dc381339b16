/*
 * Request body for renaming a location: oldName is the encoded current name used for the lookup,
 * while name is the new name, stored as sent without encoding.
 */
using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 更新location数据模型
    /// </summary>
    public class UpdateLocationModel
    {
        [JsonProperty("ledgerID")] public string LedgerID { get; set; }

        /// <summary>
        /// 被修改的location原名，名称唯一性
        /// </summary>
        [JsonProperty("oldName")] public string OldName { get; set; }

        /// <summary>
        /// 新查询Name
        /// </summary>
        [JsonProperty("name")] public string Name { get; set; }
    }
}
