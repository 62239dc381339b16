using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Daily.ViewModel
{
	/// <summary>
	/// 环境信息模型
	/// </summary>
	public class EnvironmentModel
	{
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
        /// <summary>
        /// 温度
        /// </summary>
        [JsonProperty("temperature")]
        public float Temperature { get; set; }
        /// <summary>
        /// 湿度
        /// </summary>
        [JsonProperty("humidity")]
        public float Humidity { get; set; }
    }
}
