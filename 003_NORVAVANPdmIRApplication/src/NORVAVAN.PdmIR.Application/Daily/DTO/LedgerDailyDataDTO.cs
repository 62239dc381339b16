/*
 * Groups a ledger with its per-point daily data and defect tallies by severity. TotalCount is
 * recomputed on every read as the sum of the five counts, so 1+0+2+3+4 gives 10, and it cannot be
 * set or drift from them.
 */
namespace NORVAVAN.PdmIR.Application.Daily.DTO
{
    using System.Collections.Generic;
    using NORVAVAN.PdmIR.Application.Ledger.DTO;

    public class LedgerDailyDataDTO
    {
        public LedgerDTO Ledger { get; set; }

        public int EmergencyDefectCount { get; set; }

        public int CriticalDefectCount { get; set; }

        public int GeneralDefectCount { get; set; }

        public int AttentitionCount { get; set; }

        public int NormalCount { get; set; }

        public int TotalCount { get { return EmergencyDefectCount +
            CriticalDefectCount +
            GeneralDefectCount + AttentitionCount + NormalCount; } }


        public List<PointDailyDataDTO> PointDailyDataList { get; set; }

        public LedgerDailyDataDTO(LedgerDTO ledger)
        {
            this.Ledger = ledger;
            this.PointDailyDataList = new List<PointDailyDataDTO>();
        }
    }
}
