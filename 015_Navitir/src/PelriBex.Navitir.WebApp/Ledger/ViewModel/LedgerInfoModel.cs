using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// Summary row for one ledger. Its ID goes out as "id", while LedgerModel uses "ledgerID" for
    /// the same value. Both dates are plain strings, so their format comes from whoever fills them.
    /// </summary>
    public class LedgerInfoModel
    {
        /// <summary>
        /// 台账的ID
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// 台账的名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 检测点的数量
        /// </summary>
        [JsonProperty("pointCount")]
        public int InspectPointCount { get; set; }

        /// <summary>
        /// 有模板的检测点数量
        /// </summary>
        [JsonProperty("haveModelCount")]
        public int TemplateInspectPointCount { get; set; }

        /// <summary>
        /// 创建台账的用户名
        /// </summary>
        [JsonProperty("creatorName")]
        public string UserName { get; set; }

        /// <summary>
        /// 创建台账的时间
        /// </summary>
        [JsonProperty("createDate")]
        public string CreateDate { get; set; }

        /// <summary>
        /// 台账最后一次更改的时间
        /// </summary>
        [JsonProperty("modifyDate")]
        public string ModifyDate { get; set; }
    }
}
