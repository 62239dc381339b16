namespace PelriBex.NaviTiR.ViewModel.Overview.Model
{
    /// <summary>
    /// 测温点负温提示模型
    /// </summary>
    public class TargetTooltipModel
    {
        /// <summary>
        /// 数据点编号
        /// </summary>
        public string InspectDataID { get; set; }
        /// <summary>
        /// 拍摄时间
        /// </summary>
        public string ShotDate { get; set; }
        /// <summary>
        /// 天气情况
        /// </summary>
        public string Weather { get; set; }
        /// <summary>
        /// 风速
        /// </summary>
        public string WindSpeed { get; set; }
        /// <summary>
        /// 距离
        /// </summary>
        public string Distance { get; set; }
        /// <summary>
        /// 湿度
        /// </summary>
        public string Humidity { get; set; }
        /// <summary>
        /// 温度
        /// </summary>
        public string Temperature { get; set; }
        /// <summary>
        /// 图像最高温度
        /// </summary>
        public double TemperatureMax { get; set; }
        /// <summary>
        /// 判定结果
        /// </summary>
        public string Result { get; set; }
        /// <summary>
        /// 序号
        /// </summary>
        public double CountIndex { get; set; }
    }
}
