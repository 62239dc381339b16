using PelriBex.Navitir.Types;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApi.Task.Model
{
    /// <summary>
    /// 巡检点红外诊断数据
    /// </summary>
    public class InspectionDataDto
    {
        /// <summary>
        /// 巡检点红外诊断数据Id
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// 巡检点Id
        /// </summary>
        [JsonProperty("inspectionPointId")]
        public string InspectionPointId { get; set; }
        /// <summary>
        /// 系统诊断描述
        /// </summary>
        [JsonProperty("systemDefectText")]
        public string SystemDefectText { get; set; }
        /// <summary>
        /// 系统诊断类型
        /// </summary>
        [JsonProperty("systemDefectType")]
        public DefectType SystemDefectType { get; set; }
        /// <summary>
        /// 用户诊断描述
        /// </summary>
        [JsonProperty("userDefectText")]
        public string UserDefectText { get; set; }

        /// <summary>
        /// 用户诊断类型
        /// </summary>
        [JsonProperty("userDefectType")]
        public DefectType UserDefectType { get; set; }

        /// <summary>
        /// 巡检时间
        /// </summary>
        [JsonProperty("shotDate")]
        public string ShotDate { get; set; }

        /// <summary>
        /// 红外文件名称（相对路径）
        /// </summary>
        [JsonProperty("irFileName")]
        public string IRFileName { get; set; }

        /// <summary>
        /// 红外文件结构化Id
        /// </summary>
        [JsonProperty("irFileId")]
        public string IRFileId { get; set; }

        /// <summary>
        /// 可视光文件名（相对路径）
        /// </summary>
        [JsonProperty("dcFileName")]
        public string DCFileName { get; set; }
        /// <summary>
        /// 可视光Id
        /// </summary>
        [JsonProperty("dcFileId")]
        public string DCFileId { get; set; }

        /// <summary>
        /// 环境
        /// </summary>
        [JsonProperty("environment")]
        public EnvironmentDto Environment { get; set; }

        /// <summary>
        /// 测量
        /// </summary>
        [JsonProperty("measure")]
        public MeasureDto Measure { get; set; }
        /// <summary>
        /// 红外报告中ROI信息集合
        /// </summary>
        [JsonProperty("roiDatas")]
        public List<RoiDto> RoiDatas { get; set; }
    }
    /// <summary>
    /// 环境
    /// </summary>
    public class EnvironmentDto
    {
        /// <summary>
        /// 湿度
        /// </summary>
        [JsonProperty("humidity")]
        public float Humidity { get; set; }
        /// <summary>
        /// 温度
        /// </summary>
        [JsonProperty("temperature")]
        public float Temperature { get; set; }
        /// <summary>
        /// 天气
        /// </summary>
        [JsonProperty("weather")]
        public string Weather { get; set; }
        /// <summary>
        /// 风速
        /// </summary>
        [JsonProperty("windSpeed")]
        public float WindSpeed { get; set; }
    }
    /// <summary>
    /// 测量
    /// </summary>
    public class MeasureDto
    {
        /// <summary>
        /// 距离
        /// </summary>
        [JsonProperty("distance")]
        public float Distance { get; set; }
    }
    /// <summary>
    /// 红外报告中ROI集合
    /// </summary>
    public class RoiDto
    {
        /// <summary>
        /// ROI名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// ROI最大值
        /// </summary>
        [JsonProperty("maxTemperature")]
        public float Max { get; set; }
        /// <summary>
        /// ROI最小值
        /// </summary>
        [JsonProperty("minTemperature")]
        public float Min { get; set; }
        /// <summary>
        /// 系统诊断类型
        /// </summary>
        [JsonProperty("systemDefectType")]
        public DefectType SystemDefectType { get; set; }
        /// <summary>
        /// 系统诊断描述
        /// </summary>
        [JsonProperty("systemDefectText")]
        public string SystemDefectText { get; set; }
        /// <summary>
        /// 用户诊断类型
        /// </summary>
        [JsonProperty("userDefectType")]
        public DefectType UserDefectType { get; set; }
        /// <summary>
        /// 用户诊断描述
        /// </summary>
        [JsonProperty("userDefectText")]
        public string UserDefectText { get; set; }
    }
}
