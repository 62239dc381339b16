/*
 * One test point in a ledger, serialized with Newtonsoft.Json. Most properties have fixed
 * lowercase keys set by attributes. Templeate, DailyLocalDir and the three sort-number integers
 * have no attribute, so by default they are written under their own property names. The
 * constructor fills both voltage levels with a default, and GetName builds the display name from
 * phase and part.
 */
using PelriBex.Navitir.Types;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelriBex.Navitir.Device.File.Model
{
    /// <summary>
    /// 检测点Model
    /// </summary>
    public class TestPointModel
    {
        [JsonProperty(PropertyName = "bay")]
        public string Bay { get; set; }

        [JsonProperty(PropertyName = "bayVoltageGrade")]
        public string BayVoltageLevel { get; set; }

        [JsonProperty(PropertyName = "createDate")]
        public string CreateDate { get; set; }

        [JsonProperty(PropertyName = "updateDate")]
        public string UpdateDate { get; set; }

        [JsonProperty(PropertyName = "datPath")]
        public string DatFile { get; set; }

        [JsonProperty(PropertyName = "equipment")]
        public string Equipment { get; set; }

        [JsonProperty(PropertyName = "equipmentInfo")]
        public EquipmentInfoModel EquipmentInfo { get; set; }

        [JsonProperty(PropertyName = "equipmentNo")]
        public string EquipmentNo { get; set; }

        [JsonProperty(PropertyName = "equipmentVoltageGrade")]
        public string EquipmentVoltageLevel { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "part")]
        public string PointPart { get; set; }

        [JsonProperty(PropertyName = "phase")]
        public string PointPhase { get; set; }

        /// <summary>
        /// 关联Id列表
        /// </summary>
        [JsonProperty(PropertyName = "relationIds")]
        public List<string> RelationIDList { get; set; }

        /// <summary>
        /// Stored under "templateUpdateTicks" as a long.
        /// </summary>
        [JsonProperty(PropertyName = "templateUpdateTicks")]
        public long UpdateTicks { get; set; }

        [JsonProperty(PropertyName = "sortNumber")]
        public string SortNumber { get; set; }

        /// <summary>
        /// 检测点模板Model
        /// </summary>
        public PointTemplateModel Templeate { get; set; }

        /// <summary>
        /// With no JsonProperty attribute, this is serialized under the key "DailyLocalDir".
        /// </summary>
        public string DailyLocalDir { get; set; }

        public int BaySortNumber { get; set; }

        public int EquipSortNumber { get; set; }

        public int PortSortNumber { get; set; }

        /// <summary>
        /// 检测点Model
        /// </summary>
        public TestPointModel()
        {
            // Deserialization overwrites these defaults only when the JSON contains
            // "bayVoltageGrade" or "equipmentVoltageGrade"; otherwise the defaults remain.
            BayVoltageLevel = LedgerConstant.DEFAULT_VOLTAGE_LEVEL;
            EquipmentVoltageLevel = LedgerConstant.DEFAULT_VOLTAGE_LEVEL;
        }

        /// <summary>
        /// 获取检测点名称（相别-部位）
        /// </summary>
        /// <returns></returns>
        public string GetName() 
        {
            // With phase "A" and part "Joint" this returns "A-Joint". An empty or null phase
            // returns just "Joint", and a null part with phase "A" returns "A-".
            return (string.IsNullOrEmpty(PointPhase) ? "" : PointPhase + "-") + PointPart;
        }
    }
}
