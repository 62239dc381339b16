using Newtonsoft.Json;

namespace PelriBex.Navitir.Cloud.Model.Task
{
    /// <summary>
    /// 红外测量参数
    /// </summary>
    public class IRMeasureModel
    {
        /// <summary>
        /// 发射率
        /// </summary>
        [JsonProperty("emissivity")]
        public float? Emissivity { get; set; }

        /// <summary>
        /// 距离，单位为米m
        /// </summary>
        [JsonProperty("distance")]
        public float Distance { get; set; }
    }
}
