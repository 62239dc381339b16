/*
 * Json.NET shape of one test point in a ledger dat file: its bay, equipment, part and phase with
 * voltage levels, dates, dat path, related IDs and template tick count. It also holds properties
 * with no JSON attribute for the template, the local data folder and three integer sort numbers.
 * The constructor seeds both voltage levels, and GetName builds the display name from phase and
 * part.
 */
using System.Collections.Generic;
using PelriBex.Navitir.Types;
using Newtonsoft.Json;

namespace PelriBex.XCloud.Repository.File.Model
{
    public class TestPointModel
    {
        public TestPointModel()
        {
            // Both voltage levels start at LedgerConstant.DEFAULT_VOLTAGE_LEVEL, so JSON that
            // lacks those keys keeps the default, while an explicit null in the JSON replaces it.
            BayVoltageLevel = LedgerConstant.DEFAULT_VOLTAGE_LEVEL;
            EquipmentVoltageLevel = LedgerConstant.DEFAULT_VOLTAGE_LEVEL;
        }

        // Properties
        [JsonProperty("bay")]
        public string Bay
        {
            get; set;
        }

        [JsonProperty("bayVoltageGrade")]
        public string BayVoltageLevel
        {
            get; set;
        }

        [JsonProperty("createDate")]
        public string CreateDate
        {
            get; set;
        }

        [JsonProperty("updateDate")]
        public string UpdateDate
        {
            get; set;
        }

        [JsonProperty("datPath")]
        public string DatFile
        {
            get; set;
        }

        [JsonProperty("equipment")]
        public string Equipment
        {
            get; set;
        }

        [JsonProperty("equipmentInfo")]
        public EquipmentInfoModel EquipmentInfo
        {
            get; set;
        }

        [JsonProperty("equipmentNo")]
        public string EquipmentNo
        {
            get; set;
        }

        [JsonProperty("equipmentVoltageGrade")]
        public string EquipmentVoltageLevel
        {
            get; set;
        }

        [JsonProperty("id")]
        public string Id
        {
            get; set;
        }

        [JsonProperty("part")]
        public string PointPart
        {
            get; set;
        }

        [JsonProperty("phase")]
        public string PointPhase
        {
            get; set;
        }

        [JsonProperty("relationIds")]
        public List<string> RelationIDList { get; set; }

        [JsonProperty("templateUpdateTicks")]
        public long UpdateTicks
        {
            get; set;
        }
        [JsonProperty("sortNumber")]
        public string SortNumber
        {
            get; set;
        }

        /// <summary>
        /// Templeate and the properties below carry no JsonProperty attribute, so under default
        /// Json.NET settings they map by their C# names.
        /// </summary>
        public PointTemplateModel Templeate { get; set; }

        /// <summary>
        /// 巡视点数据所属目录名称
        /// </summary>
        public string DailyLocalDir { get; set; }

        /// <summary>
        /// 巡视点的位置的排序号
        /// </summary>
        public int BaySortNumber { get; set; }

        /// <summary>
        /// 巡视点的设备排序号
        /// </summary>
        public int EquipSortNumber { get; set; }

        /// <summary>
        /// 巡视点的部位排序号
        /// </summary>
        public int PortSortNumber { get; set; }


        /// <summary>
        /// 获取巡视点名称
        /// </summary>
        public string GetName()
        {
            // Phase A with part Joint gives A-Joint; an empty or null phase gives just Joint, and
            // a null part leaves A-.
            return (string.IsNullOrEmpty(PointPhase) ? "" : PointPhase + "-") + PointPart;
        }

    }
}
