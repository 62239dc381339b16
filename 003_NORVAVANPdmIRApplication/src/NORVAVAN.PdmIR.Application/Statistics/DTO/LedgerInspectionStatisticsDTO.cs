/*
 * Carries a ledger with its inspection totals per defect severity and a list of per-point
 * statistics. QueryStatisticsService returns it, filled by
 * LedgerViewAssembler.ToLedgerInspectionStatisticsDTO from the ledger and its queried inspection
 * data.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Statistics.DTO
{
    public class LedgerInspectionStatisticsDTO
    {
        public LedgerDTO Ledger { get; set; }
        #region "缺陷统计"
        public int EmergencyDefectCount { get; set; }
        public int CriticalDefectCount { get; set; }
        public int GeneralDefectCount { get; set; }
        public int AttentionCount { get; set; }
        public int NormalCount { get; set; }
        public int TotalCount { get; set; }
        #endregion
        #region "点位数据统计"
        public List<PointInspectionStatisticsDTO> PointInspectionStaticsList { get; set; }
        #endregion
    }
}
