/*
 * Holds a total count beside five per-level counts; nothing here keeps the total equal to their
 * sum.
 */
namespace PelriBex.Navitir.Controller.VO.Main
{
    public class StatisticalDataVO
    {
        public int TotalCount { get; set; }

        public int EmergencyDefectCount { get; set; }
        public int CriticalDefectCount { get; set; }
        public int GeneralDefectCount { get; set; }
        public int AttentionCount { get; set; }
        public int NormalCount { get; set; }
    }
}
