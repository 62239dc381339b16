using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApi.Task.Model
{
    /// <summary>
    /// 任务详情巡检点红外诊断数据
    /// </summary>
    public class TaskInspectionDataDto : InspectionDataDto
    {
        /// <summary>
        /// 任务详细诊断数据
        /// </summary>
        [JsonProperty("detailDiagnosisDatas")]
        public List<DetailDiagnosisDto> DetailDiagnosisDatas { get; set; }
    }
}
