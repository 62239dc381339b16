/*
 * Carries counts of detection results per severity level, serialized with Newtonsoft.Json under
 * short lowercase keys such as "emergency" and "normal" instead of the C# property names.
 */
using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApi.Model.Dto
{
    /// <summary>
    /// 检测结果统计
    /// </summary>
    public class DiagnosisStatisticalModel
    {
        /// <summary>
        /// 未知数量
        /// </summary>
        [JsonProperty("unknown")]
        public int UnknownCount
        {
            // Being plain ints, counts never set stay 0 and still appear in the JSON as 0.
            get;set;
        }
        /// <summary>
        /// 紧急数量
        /// </summary>
        [JsonProperty("emergency")]
        public int EmergencyDefectCount
        {
            get;set;
        }
        /// <summary>
        /// 重要数量
        /// </summary>
        [JsonProperty("critical")]
        public int CriticalDefectCount
        {
            get;set;
        }
        /// <summary>
        /// 一般数量
        /// </summary>
        [JsonProperty("general")]
        public int GeneralDefectCount
        {
            get;set;
        }
        /// <summary>
        /// 关注数量
        /// </summary>
        [JsonProperty("attention")]
        public int AttentionCount
        {
            // Attention and unknown are kept separate from the three defect levels.
            get;set;
        }
        /// <summary>
        /// 正常数量
        /// </summary>
        [JsonProperty("normal")]
        public int NormalCount
        {
            get;set;
        }
    }
}
