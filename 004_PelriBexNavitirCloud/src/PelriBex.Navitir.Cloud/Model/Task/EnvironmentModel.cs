using Newtonsoft.Json;

namespace PelriBex.Navitir.Cloud.Model.Task
{
    /// <summary>
    /// 点检结果环境
    /// </summary>
    public class EnvironmentModel
    {
        /// <summary>
        /// 相对湿度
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
}
