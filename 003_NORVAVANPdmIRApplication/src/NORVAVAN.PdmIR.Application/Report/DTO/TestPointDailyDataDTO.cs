/*
 * Holds one row of daily test point data for a report: the point's location plus its count at each
 * defect level and its normal count, all stored as strings for output.
 */
namespace NORVAVAN.PdmIR.Application.Report.DTO
{
    public class TestPointDailyDataDTO
    {
        public string Index { get; set; }
        //区域
        public string Bay { get; set; }
        //设备
        public string Equipment { get; set; }
        //部位
        public string PointName { get; set; }
        //紧急缺陷数量
        public string EmergencyDefectCount { get; set; }
        //严重缺陷数量
        public string CriticalDefectCount { get; set; }
        //一般缺陷数量
        public string GeneralDefectCount { get; set; }
        //注意缺陷数量
        public string AttentionCount { get; set; }
        /// <summary>
        /// 正常数量
        /// </summary>
        public string NormalCount { get; set; }
    }
}
