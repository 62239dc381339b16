using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelriBex.Navitir.Cloud.Model
{
    /// <summary>
    /// 下载到的点位
    /// </summary>
    public class InspectionPointModel
    {
        [JsonProperty("bay")]
        public string Bay { get; set; }

        /// <summary>
        /// 间隔电压等级
        /// </summary>
        [JsonProperty("bayVoltageGrade")]
        public string BayVoltageLevel { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        [JsonProperty("createDate")]
        public string CreateDate { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        [JsonProperty("updateDate")]
        public string UpdateDate { get; set; }

        /// <summary>
        /// 台账datPath，
        /// 仅存在于ScanCode的Extern字段里
        /// </summary>
        [JsonProperty("datPath")]
        public string DatFile { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        [JsonProperty("equipment")]
        public string EquipmentName { get; set; }

        /// <summary>
        /// 设备维护号
        /// </summary>
        [JsonProperty("equipmentNo")]
        public string EquipmentNo { get; set; }

        /// <summary>
        /// 设备电压等级
        /// </summary>
        [JsonProperty("equipmentVoltageGrade")]
        public string EquipmentVoltageLevel { get; set; }

        /// <summary>
        /// 测点ID
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// 关联台账ID集合
        /// </summary>
        [JsonProperty("relationIds")]
        public List<string> RelationIdList { get; set; }

        /// <summary>
        /// 部件
        /// </summary>
        [JsonProperty("part")]
        public string PointPart { get; set; }

        /// <summary>
        /// 相位
        /// </summary>
        [JsonProperty("phase")]
        public string PointPhase { get; set; }

        /// <summary>
        /// 测点模板数据id，
        /// 服务器上模板的时间戳，
        /// 可以根据此值和本地数库下载的点位模板比较，获取测点是否有新模板可以下载
        /// </summary>
        [JsonProperty("templateUpdateTicks")]
        public long TemplateUpdateTicks { get; set; }

        /// <summary>
        /// 排序号
        /// </summary>
        [JsonProperty("sortNumber")]
        public string OrderId { get; set; }

        /// <summary>
        /// 是否已经绘图
        /// </summary>
        [JsonProperty("haveModel")]
        public bool HaveModel { get; set; }
    }
}
