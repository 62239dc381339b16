/*
 * Request body for renaming a ledger: id selects the ledger and name is its new name.
 */
using Newtonsoft.Json;
using System.Web;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 更新台账数据模型
    /// </summary>
    public class UpdateLedgerModel
    {
        [JsonProperty("id")] public string ID { get; set; }

        [JsonProperty("name")] public string Name { get; set; }
    }
}
