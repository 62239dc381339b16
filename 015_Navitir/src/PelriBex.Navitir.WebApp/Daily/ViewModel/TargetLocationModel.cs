using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Daily.ViewModel
{
    /// <summary>
    /// 目标位置模型
    /// </summary>
    public class TargetLocationModel
    {
        /// <summary>
        /// x坐标
        /// </summary>
        [JsonProperty("x")]
        public float X { get; set; }

        /// <summary>
        /// y坐标
        /// </summary>
        [JsonProperty("y")]
        public float Y { get; set; }

        /// <summary>
        /// 矩形高度
        /// </summary>
        [JsonProperty("height")]
        public float Height { get; set; }

        /// <summary>
        /// 矩形宽度
        /// </summary>
        [JsonProperty("width")]
        public float Width { get; set; }
    }
}
