namespace NORVAVAN.PdmIR.Application.DTO
{
    /// <summary>
    /// Dates are held as strings, so their format is whatever the producer wrote; nothing in this
    /// type parses or checks them.
    /// </summary>
    public class InspectDataDefectDTO
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 检测时间
        /// </summary>
        public string InspectDate { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public string UpdateDate { get; set; }
        /// <summary>
        /// 缺陷分析结论
        /// </summary>
        public string DefectResult { get; set; }
        /// <summary>
        /// 用于确认缺陷
        /// </summary>
        public string UserDefect { get; set; }
        /// <summary>
        /// 系统自动判别的状态
        /// </summary>
        public string SystemDefect { get; set; }
    }
}
