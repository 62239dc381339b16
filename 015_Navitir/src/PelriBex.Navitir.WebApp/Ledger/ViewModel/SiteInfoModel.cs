/*
 * Carries only a site name, read from or written to JSON as "name".
 */
using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    public class SiteInfoModel
    {
        /// <summary>
        /// 站点的名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
