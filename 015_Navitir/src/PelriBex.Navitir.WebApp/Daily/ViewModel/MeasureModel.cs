using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Daily.ViewModel
{
	/// <summary>
	/// 测量信息模型
	/// </summary>
	public class MeasureModel
	{
        /// <summary>
        /// 距离
        /// </summary>
        [JsonProperty("distance")]
        public float Distance { get; set; }

        /// <summary>
        /// 发射率
        /// </summary>
        [JsonProperty("emissivity")]
        public float Emissivity { get; set; }
    }
}
