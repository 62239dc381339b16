using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp.Daily.ViewModel
{
    /// <summary>
    /// 更新巡视目标环境信息实体类
    /// </summary>
    public class UpdateDailyInfoModel
    {
        /// <summary>
        /// 台账ID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string LedgerID { get; set; }

        /// <summary>
        /// 巡视点ID
        /// </summary>
        [JsonProperty("pointID")]
        public string PointID { get; set; }

        /// <summary>
        /// 日常数据ID
        /// </summary>
        [JsonProperty("dailyID")]
        public string DailyID { get; set; }

        /// <summary>
        /// 天气
        /// </summary>
        [JsonProperty("weather")]
        public string Weather { get; set; }

        /// <summary>
        /// 风速，单位:m/s
        /// </summary>
        [JsonProperty("windSpeed")]
        public float WindSpeed { get; set; }

        /// <summary>
        /// 温度，单位:℃
        /// </summary>
        [JsonProperty("temperature")]
        public float Temperature { get; set; }

        /// <summary>
        /// 湿度，单位:RH%
        /// </summary>
        [JsonProperty("humidity")]
        public float Humidity { get; set; }

        /// <summary>
        /// 测量距离
        /// </summary>
        [JsonProperty("distance")]
        public float Distance { get; set; }

        /// <summary>
        /// 巡视数据列表
        /// </summary>
        [JsonProperty("rois")]
        public List<TargetInfoModel> UpdateDailyTargetInfoList { get; set; }
    }

}
