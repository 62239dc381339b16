/*
 * Produces the single summary row in reportData.TaskDailyStatistic by adding the per-task rows in
 * reportData.TaskStatistics to the per-point rows in reportData.DailyStatistics. Those lists are
 * filled by the LoadData methods of ReportDataTaskStatistics and ReportDataDailyStatistics, which
 * must run first for their rows to count. A null list is skipped.
 */
using PelriBex.XCloud.Report.WordUtils;
using System.Linq;

namespace PelriBex.XCloud.Report.Model.OtherModeData
{
    public class ReportDataTaskDailyStatistics
    {
        private TaskDailyStatistic TaskStatistic;
        private ReportData reportData;

        public ReportDataTaskDailyStatistics(ReportData reportData)
        {
            this.reportData = reportData;
            this.TaskStatistic = new TaskDailyStatistic();
            reportData.TaskDailyStatistic = this.TaskStatistic;
        }

        public void LoadData()
        {
            if (reportData.TaskStatistics != null)
            {
                // The counts accumulate with +=, so calling LoadData twice doubles every total.
                this.TaskStatistic.EmergencyDefectCount += reportData.TaskStatistics.Sum(a => a.EmergencyDefectCount);
                this.TaskStatistic.CriticalDefectCount += reportData.TaskStatistics.Sum(a => a.CriticalDefectCount);
                this.TaskStatistic.GeneralDefectCount += reportData.TaskStatistics.Sum(a => a.GeneralDefectCount);
                this.TaskStatistic.AttentionCount += reportData.TaskStatistics.Sum(a => a.AttentionCount);
                this.TaskStatistic.NormalCount += reportData.TaskStatistics.Sum(a => a.NormalCount);
                this.TaskStatistic.InspectPointCount += reportData.TaskStatistics.Sum(a => a.InspectPointCount);
            }
            if (reportData.DailyStatistics != null)
            {
                this.TaskStatistic.EmergencyDefectCount += reportData.DailyStatistics.Sum(a => a.EmergencyDefectCount);
                this.TaskStatistic.CriticalDefectCount += reportData.DailyStatistics.Sum(a => a.CriticalDefectCount);
                this.TaskStatistic.GeneralDefectCount += reportData.DailyStatistics.Sum(a => a.GeneralDefectCount);
                this.TaskStatistic.AttentionCount += reportData.DailyStatistics.Sum(a => a.AttentionCount);
                this.TaskStatistic.NormalCount += reportData.DailyStatistics.Sum(a => a.NormalCount);
                // Daily rows carry no point count, so their record count SumCount is added as
                // inspected points; for example, 10 task points plus 4 daily records give 14.
                this.TaskStatistic.InspectPointCount += reportData.DailyStatistics.Sum(a => a.SumCount);
            }
        }
    }
}
