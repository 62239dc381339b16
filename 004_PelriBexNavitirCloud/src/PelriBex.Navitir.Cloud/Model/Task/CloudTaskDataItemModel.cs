using System;
using PelriBex.Navitir.Types;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelriBex.Navitir.Cloud.Model.Task
{
    /// <summary>
    /// 异步数据任务点位数据
    /// </summary>
    public class CloudTaskDataItemModel
    {
        public CloudTaskDataItemModel() {
            BayVoltageGrade = LedgerConstant.DEFAULT_VOLTAGE_LEVEL;
        }

        /// <summary>
        /// 间隔
        /// </summary>
        [JsonProperty("bay")]
        public string Bay { get; set; }

        /// <summary>
        /// 间隔电压等级
        /// </summary>
        [JsonProperty("bayVoltageGrade")]
        public string BayVoltageGrade { get; set; }

        /// <summary>
        /// 台账DAT路径
        /// </summary>
        [JsonProperty("datPath")]
        public string DatPath { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        [JsonProperty("equipment")]
        public string Equipment { get; set; }

        /// <summary>
        /// 设备维护号
        /// </summary>
        [JsonProperty("equipmentNo")]
        public string EquipmentNo { get; set; }

        /// <summary>
        /// 设备电压等级
        /// </summary>
        [JsonProperty("equipmentVoltageGrade")]
        public string EquipmentVoltageGrade { get; set; }

        /// <summary>
        /// 点检记录ID
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// 测点ID
        /// </summary>
        [JsonProperty("pointId")]
        public string PointId { get; set; }

        /// <summary>
        /// 部件
        /// </summary>
        [JsonProperty("part")]
        public string Part { get; set; }

        /// <summary>
        /// 相位
        /// </summary>
        [JsonProperty("phase")]
        public string Phase { get; set; }

        /// <summary>
        /// 红外照片datPath
        /// </summary>
        [JsonProperty("irPath")]
        public string IRPath { get; set; }

        /// <summary>
        /// 真彩照片datPath
        /// </summary>
        [JsonProperty("dcPath")]
        public string DCPath { get; set; }

        /// <summary>
        /// 拍摄时间
        /// </summary>
        [JsonProperty("shotDate")]
        public string ShotDate { get; set; }

        /// <summary>
        /// 分析目标集合
        /// </summary>
        [JsonProperty("itemROIs")]
        public List<TargetModel> TargetList { get; set; }

        /// <summary>
        /// 环境温度对象
        /// </summary>
        [JsonProperty("environment")]
        public EnvironmentModel Environment { get; set; }

        /// <summary>
        /// 红外图谱的测量参数对象
        /// </summary>
        [JsonProperty("measure")]
        public IRMeasureModel Measure { get; set; }

        /// <summary>
        /// 外部视频集合
        /// </summary>
        [JsonProperty("exItems")]
        public List<AttachmentModel> AttachmentList { get; set; }
    }
}
