/*
 * Holds one inspection point's defect counts by severity, its per-target statistics and its
 * inspection records. QueryStatisticsService.GetPointInspectionData returns it, built from the
 * point template and the point's queried data.
 */
using NORVAVAN.PdmIR.Application.Daily.DTO;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Statistics.DTO
{
    public  class PointInspectionDataDTO
    {
        public string PointID { get; set; }
        public int EmergencyDefectCount { get; set; }
        public int CriticalDefectCount { get; set; }
        public int GeneralDefectCount { get; set; }
        public int AttentionCount { get; set; }
        public int NormalCount { get; set; }
        public int TotalCount { get; set; }
        public List<TargetInspectionStatisticsDTO> TargetInspectionStatisticsList { get; set; }
        public List<InspectDataDTO> InspectionDataList { get; set; }
    }
}
