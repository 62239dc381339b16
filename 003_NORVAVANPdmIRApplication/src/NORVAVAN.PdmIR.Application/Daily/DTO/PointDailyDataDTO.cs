/*
 * Holds one point's daily items with severity tallies. TotalCount sums the five tallies on each
 * read, and the item list starts empty so it can be filled without a null check.
 */
namespace NORVAVAN.PdmIR.Application.Daily.DTO
{
    using System.Collections.Generic;

    public class PointDailyDataDTO
    {
        public string PointID { get; set; }

        public int EmergencyDefectCount { get; set; }

        public int CriticalDefectCount { get; set; }

        public int GeneralDefectCount { get; set; }

        public int AttentitionCount { get; set; }

        public int NormalCount { get; set; }

        public int TotalCount { get { return EmergencyDefectCount +CriticalDefectCount + GeneralDefectCount + AttentitionCount + NormalCount; } }

        public List<DailyItemDataDTO> DailyItemDataList { get; set; }

        public PointDailyDataDTO()
        {
            this.DailyItemDataList = new List<DailyItemDataDTO>();
        }
    }
}
