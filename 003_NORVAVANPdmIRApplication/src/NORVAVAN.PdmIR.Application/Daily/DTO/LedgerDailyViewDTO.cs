/*
 * View form of a ledger's daily state: severity tallies, a list of point views, and the two counts
 * InspectPointCount and TemplateInspectPointCount, which are set by whoever fills it. TotalCount
 * is derived from the five tallies on each read and is not stored.
 */
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Daily.DTO
{
    public class LedgerDailyViewDTO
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

        public List<PointDailyViewDTO> PointDailyViewList { get; set; }

        public int InspectPointCount { get; set; }

        public int TemplateInspectPointCount { get; set; }

        public LedgerDailyViewDTO()
        {
            this.PointDailyViewList = new List<PointDailyViewDTO>();
        }
    }
}
