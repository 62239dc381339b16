using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Device.Ledger.ViewModel
{
    /// <summary>
    /// 台账信息
    /// </summary>
    public class LedgerInfoModel
    {
        /// <summary>
        /// 台账ID
        /// </summary>
        [JsonProperty("id")]
        public string ID { set; get; }
        /// <summary>
        /// 台账名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { set; get; }
        /// <summary>
        /// 巡检点数量
        /// </summary>
        [JsonProperty("pointCount")]
        public int InspectPointCount { set; get; }
        /// <summary>
        /// 有模版的巡检点数量
        /// </summary>
        [JsonProperty("haveModelCount")]
        public int TemplateInspectPointCount { set; get; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonProperty("createDate")]
        public string CreateDate { set; get; }
        /// <summary>
        /// 修改时间
        /// </summary> 
        [JsonProperty("modifyDate")]
        public string ModifyDate { set; get; }
    }
}
