/*
 * Single summary row of report-wide totals, filled by ReportDataTaskDailyStatistics by adding the
 * per-task and per-point rows. The loader does not set Index. Each BookMark name ties a count to a
 * template bookmark.
 */
using PelriBex.XCloud.Report.WordUtils;
using System;

namespace PelriBex.XCloud.Report.Model.OtherModeData
{
    /// <summary>
    /// 任务统计情况
    /// </summary>
    public class TaskDailyStatistic
    {
        [BookMark("Index")]
        public int Index { get; set; }
        [BookMark("InspectPointCount")]
        public int InspectPointCount { get; set; }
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
    }
}
