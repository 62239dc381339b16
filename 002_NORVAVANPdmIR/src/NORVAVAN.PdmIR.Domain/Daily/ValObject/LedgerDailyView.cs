using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Domain.Daily.ValObject {
    /// <summary>
    /// 台账日常巡检试图
    /// </summary>
    public class LedgerDailyView {
        /// <summary>
        /// 数据文件夹
        /// </summary>
        public string DataDirectory { get; set; }
        /// <summary>
        /// 台账编码
        /// </summary>
        public string LedgerID { get; set; }
        /// <summary>
        /// 台账名称
        /// </summary>
        public string LedgerName { get; set; }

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
        /// 总数量
        /// </summary>
        public int TotalCount {
            // Recomputed on every read from the five counts, never stored. For example, 1
            // emergency, 2 critical, 0 general, 3 attention and 4 normal give 10.
            get {
                return
                    EmergencyDefectCount + CriticalDefectCount + GeneralDefectCount + AttentitionCount + NormalCount;
            }
        }
        /// <summary>
        /// The public setter lets callers replace this list or set it to null after construction.
        /// </summary>
        public List<PointDailyView> PointDailyViewList { get; set; }

        public LedgerDailyView() {
            // Starts empty so callers can add entries without a null check.
            this.PointDailyViewList = new List<PointDailyView>();
        }

        /// <summary>
        /// 巡检点个数
        /// </summary>
        public int InspectPointCount { get; set; }
        /// <summary>
        /// 模板巡检点个数
        /// </summary>
        public int TemplateInspectPointCount { get; set; }
    }
}
