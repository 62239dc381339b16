namespace NORVAVAN.PdmIR.Application.DTO
{
    public class TestPointDefectDTO
    {
        /// <summary>
        /// 区域
        /// </summary>
        public string Bay { get; set; }
        /// <summary>
        /// 设备
        /// </summary>
        public string Equipment { get; set; }
        /// <summary>
        /// 部位
        /// </summary>
        public string Part { get; set; }
        /// <summary>
        /// 紧急缺陷数量
        /// </summary>
        public int EmergencyDefectCount { get; set; }
        /// <summary>
        /// 严重缺陷数量
        /// </summary>
        public int CriticalDefectCount { get; set; }
        /// <summary>
        /// 一般缺陷数量
        /// </summary>
        public int GeneralDefectCount { get; set; }
        /// <summary>
        /// 注意缺陷数量
        /// </summary>
        public int AttentionCount { get; set; }
        /// <summary>
        /// 正常缺陷数量
        /// </summary>
        public int NormalCount { get; set; }
    }
}
