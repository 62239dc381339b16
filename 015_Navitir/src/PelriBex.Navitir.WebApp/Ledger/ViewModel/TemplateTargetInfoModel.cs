using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 设置模板映射关系数据模型
    /// </summary>
    public class TemplateTargetInfoModel
    {
        /// <summary>
        /// 站点ID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string LedgerID { get; set; }

        /// <summary>
        /// 检测点ID
        /// </summary>
        [JsonProperty("pointID")]
        public string PointID { get; set; }

        /// <summary>
        /// 临时文件的缓存id
        /// </summary>
        [JsonProperty("fileCacheId")]
        public string FileCacheId { get; set; }

        /// <summary>
        /// 目标区域
        /// </summary>
        [JsonProperty("rois")]
        public List<InspectPointTargetModel> InspectTargetList { get; set; }

        /// <summary>
        /// 云图显示模式 0：IR；1：DC；2：Fusion；3：Pip;
        /// </summary>
        [JsonProperty("viewType")]
        public int ViewType { get; set; }
    }
}
