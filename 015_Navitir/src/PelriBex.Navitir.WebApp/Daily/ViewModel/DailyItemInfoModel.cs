using PelriBex.Navitir.WebApp.Ledger.ViewModel;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp.Daily.ViewModel
{
    /// <summary>
    /// 巡视标准作业模型信息实体类
    /// </summary>
    public class DailyItemInfoModel
    {
        /// <summary>
        /// 巡视数据ID
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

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
        /// 巡视点环境参数
        /// </summary>
        [JsonProperty("environment")]
        public EnvironmentModel Environment { get; set; }

        /// <summary>
        /// 巡视点测量参数
        /// </summary>
        [JsonProperty("measure")]
        public MeasureModel Measure { get; set; }

        /// <summary>
        /// 拍摄日期
        /// </summary>
        [JsonProperty("shootDate")]
        public string ShootDate { get; set; }

        /// <summary>
        /// 巡视目标
        /// </summary>
        [JsonProperty("rois")]
        public List<InspectTargetModel> InspectTargetList { get; set; }

        /// <summary>
        /// 完整图ID
        /// </summary>
        [JsonProperty("image")]
        public TemplateImageModel TemplateImage { get; set; }
    }
}
