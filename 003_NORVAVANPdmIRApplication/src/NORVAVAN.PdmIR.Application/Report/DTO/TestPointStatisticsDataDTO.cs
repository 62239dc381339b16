/*
 * Holds one row of test point statistics: a point name, the count at each defect level, the normal
 * count and a total, each kept as a string.
 */
namespace NORVAVAN.PdmIR.Application.Report.DTO
{
    public class TestPointStatisticsDataDTO
    {
        //部位
        public string Name { get; set; }
        //紧急缺陷数量
        public string EmergencyDefectCount { get; set; }
        //严重缺陷数量
        public string CriticalDefectCount { get; set; }
        //一般缺陷数量
        public string GeneralDefectCount { get; set; }
        //注意缺陷数量
        public string AttentionCount { get; set; }
        //正常缺陷数量
        public string NormalCount { get; set; }
        //总数
        public string SumCount { get; set; }
    }
}
