using Newtonsoft.Json;

namespace PelriBex.Navitir.Device.Model
{
    /// <summary>
    ///     拍摄参数
    /// </summary>
    public class IRParameters
    {
        /// <summary>
        ///     拍摄距离
        /// </summary>
        [JsonProperty("distance")]
        public float Distance { get; set; }

        /// <summary>
        ///     发射率
        /// </summary>
        [JsonProperty("emissivity")]
        public float Emissivity { get; set; }
    }
}
