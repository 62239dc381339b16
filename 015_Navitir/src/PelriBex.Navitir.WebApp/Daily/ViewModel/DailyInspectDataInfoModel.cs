using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp.Daily.ViewModel
{
    /// <summary>
    /// 巡视标准作业模型信息实体类
    /// </summary>
    public class DailyInspectDataInfoModel
    {
        /// <summary>
        /// 巡视数据ID
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// 拍摄时间
        /// </summary>
        [JsonProperty("shootDate")]
        public string ShootDate { get; set; }

        /// <summary>
        /// 巡视目标
        /// </summary>
        [JsonProperty("rois")]
        public List<DailyTargetInfoModel> DailyTargetInfoList { get; set; }
    }
}
