using PelriBex.Navitir.Types;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelriBex.Navitir.Cloud.Model
{
    /// <summary>
    /// 异步数据：台账信息
    /// </summary>
    public class LedgerModel
    {
        public LedgerModel() {
            PointList = new List<InspectionPointModel>();
        }

        /// <summary>
        /// 地市
        /// </summary>
        [JsonProperty("city")]
        public string City { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonProperty("createDate")]
        public string CreateDate { get; set; }

        /// <summary>
        /// 台账ID
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// 关联台账ID集合
        /// </summary>
        [JsonProperty("relationIds")]
        public List<string> RelationIdList { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        [JsonProperty("updateDate")]
        public string ModifyDate { get; set; }

        /// <summary>
        /// 测点集合
        /// </summary>
        [JsonProperty("testPoints")]
        public List<InspectionPointModel> PointList { get; set; }

        /// <summary>
        /// 省
        /// </summary>
        [JsonProperty("province")]
        public string Province { get; set; }

        /// <summary>
        /// 站点
        /// </summary>
        [JsonProperty("site")]
        public string Site { get; set; }

        /// <summary>
        /// 电压等级
        /// </summary>
        [JsonProperty("voltageGrade")]
        public string SiteVoltageLevel { get; set; }

        /// <summary>
        /// 单位，可能为空
        /// </summary>
        [JsonProperty("unit")]
        public string Unit { get; set; }

        /// <summary>
        /// 台账包含的测点个数
        /// </summary>
        [JsonProperty("pointCount")]
        public int InspectPointCount { get; set; }

        /// <summary>
        /// 当前已有模板测点数量
        /// </summary>
        [JsonProperty("haveModelCount")]
        public int TemplateInspectPointCount { get; set; }
    }
}
