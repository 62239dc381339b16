/*
 * Holds one point's defect counts by severity plus an inspection count, and is the element type of
 * the per-point list in LedgerInspectionStatisticsDTO.
 */
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Application.Statistics.DTO
{
    public class PointInspectionStatisticsDTO
    {
        public string PointID { get; set; }
        public int EmergencyDefectCount { get; set; }
        public int CriticalDefectCount { get; set; }
        public int GeneralDefectCount { get; set; }
        public int AttentionCount { get; set; }
        public int NormalCount { get; set; }
        public int TotalCount { get; set; }
        public int InspectCount { get; set; }
    }
}
