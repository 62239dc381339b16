/*
 * Template data for one inspection point: the point ID, its target regions under "rois" with their
 * own rule lists, and the template image under "image".
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 模板信息
    /// </summary>
    public class TemplateInfoModel
    {
        public TemplateInfoModel()
        {
            // Both members start non-null, so a fresh instance serializes "rois" as an empty
            // array.
            InspectTargetList = new List<InspectPointTargetModel>();
            // The image starts as an object with default fields rather than null.
            TemplateImage = new TemplateImageModel();
        }

        /// <summary>
        /// 检测点ID
        /// </summary>
        [JsonProperty("pointID")]
        public string PointID { get; set; }

        /// <summary>
        /// 与因为此检测点的模板相关的数据列表
        /// </summary>
        [JsonProperty("rois")]
        public List<InspectPointTargetModel> InspectTargetList { get; set; }

        /// <summary>
        /// 模板图像
        /// </summary>
        [JsonProperty("image")]
        public TemplateImageModel TemplateImage { get; set; }
    }
}
