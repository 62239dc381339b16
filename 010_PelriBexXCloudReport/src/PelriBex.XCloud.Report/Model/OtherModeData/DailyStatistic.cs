/*
 * Tally row for one test point: a total, counts for attention, critical, emergency and general
 * defects, and a normal count, each property tagged with a BookMark name equal to its own, plus
 * the TestPoint it belongs to.
 */
namespace PelriBex.XCloud.Report.Model.OtherModeData
{
    using PelriBex.Navitir.Types;

    public class DailyStatistic
    {
        [BookMark("Index")]
        public int Index { get; set; }
        [BookMark("SumCount")]
        public int SumCount { get; set; }
        [BookMark("AttentionCount")]
        public int AttentionCount { get; set; }
        [BookMark("CriticalDefectCount")]
        public int CriticalDefectCount { get; set; }
        [BookMark("EmergencyDefectCount")]
        public int EmergencyDefectCount { get; set; }
        [BookMark("GeneralDefectCount")]
        public int GeneralDefectCount { get; set; }
        [BookMark("NormalCount")]
        public int NormalCount { get; set; }
        [BookMark("PointInfo")]
        public TestPoint PointInfo { get; set; }
    }
}
