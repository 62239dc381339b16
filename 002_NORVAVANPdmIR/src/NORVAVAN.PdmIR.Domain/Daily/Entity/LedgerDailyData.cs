using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Domain.Daily.Entity {
    /// <summary>
    /// 台账日常巡检数据实体
    /// </summary>
    public class LedgerDailyData {
        /// <summary>
        /// 台账编码
        /// </summary>
        public string LedgerID { get; set; }
        /// <summary>
        /// 数据所在文件夹
        /// </summary>
        public string DataDirectory { get; set; }
        /// <summary>
        /// 存储所在文件夹
        /// </summary>
        public string StorageDirectory { get; set; }
       
        /// <summary>
        /// 巡检点日常巡检数据列表
        /// </summary>
        public List<PointDailyData> PointDailyDataList { get; private set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public LedgerDailyData() {
            // Only the constructor assigns this list because the setter is private, so it is never
            // null. Callers add points through AddPointDailyData.
            PointDailyDataList = new List<PointDailyData>();
        }

        /// <summary>
        /// 添加巡检点数据
        /// </summary>
        /// <param name="pointDailyData"></param>
        public void AddPointDailyData(PointDailyData pointDailyData) {
            // No duplicate check is made, so adding the same point twice keeps both entries.
            this.PointDailyDataList.Add(pointDailyData);
        }
    }
}
