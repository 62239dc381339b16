using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 位置信息
    /// </summary>
    public class LocationInfoModel
    {
        /// <summary>
        /// 位置名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
