namespace NORVAVAN.PdmIR.Domain.Daily.ValObject {
    /// <summary>
    /// 测量目标日常巡检试图
    /// </summary>
    public class PointTargetDailyView {
        /// <summary>
        /// 巡检点编码
        /// </summary>
        public string PointID { get; set; }
        /// <summary>
        /// 测量目标名称
        /// </summary>
        public string TargetName { get; set; }

        /// <summary>
        /// 危急数量
        /// </summary>
        public int EmergencyDefectCount { get; set; }
        /// <summary>
        /// 严重(紧急热点)数量
        /// </summary>
        public int CriticalDefectCount { get; set; }
        /// <summary>
        /// 重要数量(一般热点)
        /// </summary>
        public int GeneralDefectCount { get; set; }
        /// <summary>
        /// 观察(次要热点)数量
        /// </summary>
        public int AttentitionCount { get; set; }
        /// <summary>
        /// 正常数量
        /// </summary>
        public int NormalCount { get; set; }
        /// <summary>
        /// 总计
        /// </summary>
        public int TotalCount {
            // Derived from the five counts rather than stored. For example, 0 emergency, 1
            // critical, 0 general, 2 attention and 3 normal give 6.
            get {
                return
                    EmergencyDefectCount + CriticalDefectCount + GeneralDefectCount + AttentitionCount + NormalCount;
            }
        }
    }
}
