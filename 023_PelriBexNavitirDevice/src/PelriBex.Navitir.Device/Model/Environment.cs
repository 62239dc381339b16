using Newtonsoft.Json;

namespace PelriBex.Navitir.Device.Model
{
    /// <summary>
    ///     环境参数
    /// </summary>
    public class Environment
    {
        /// <summary>
        ///     湿度
        /// </summary>
        [JsonProperty("humidity")]
        public double Humidity { get; set; }

        /// <summary>
        ///     温度
        /// </summary>
        [JsonProperty("temperature")]
        public double Temperature { get; set; }

        /// <summary>
        ///     天气类型
        /// </summary>
        [JsonProperty("weather")]
        public string Weather { get; set; }

        /// <summary>
        ///     风速
        /// </summary>
        [JsonProperty("windSpeed")]
        public string WindSpeed { get; set; }
    }
}
