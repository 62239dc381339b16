namespace PelriBex.Navitir.IR.File.Model
{
    /// <summary>
    /// 温度标尺信息
    /// </summary>
    public class ScaleModel
    {
        /// <summary>
        /// 固定范围开关
        /// </summary>
        public bool FixedScale { get; set; }

        /// <summary>
        /// 最高温度值
        /// </summary>
        public float Max { get; set; }

        /// <summary>
        /// 最低温度值
        /// </summary>
        public float Min { get; set; }
    }
}
