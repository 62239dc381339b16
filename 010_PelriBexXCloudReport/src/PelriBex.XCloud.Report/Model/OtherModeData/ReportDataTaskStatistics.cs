/*
 * Builds one TaskStatistic row per task in reportData.Tasks and publishes the list through
 * reportData.TaskStatistics, which the constructor attaches. Each row counts the task's items by
 * defect level, with the user level overriding the system level. The inspected-point count comes
 * from the task site's test points rather than from the items. ReportDataTaskDailyStatistics later
 * sums these rows.
 */
using PelriBex.XCloud.Report.WordUtils;
using System;
using System.Collections.Generic;

namespace PelriBex.XCloud.Report.Model.OtherModeData
{
    /// <summary>
    /// 任务统计情况
    /// </summary>
    public class ReportDataTaskStatistics
    {
        private List<TaskStatistic> TaskStatistics;
        private ReportData reportData;

        public ReportDataTaskStatistics(ReportData reportData)
        {
            this.reportData = reportData;
            TaskStatistics = new List<TaskStatistic>();
            reportData.TaskStatistics = TaskStatistics;
        }

        public void LoadData()
        {
            if (reportData.Tasks != null)
            {
                foreach (var task in reportData.Tasks)
                {
                    TaskStatistic taskStatistic = new TaskStatistic();
                    // This is the row's 1-based position in the list, so a second LoadData call
                    // would append rows numbered after the first set.
                    taskStatistic.Index = TaskStatistics.Count + 1;
                    taskStatistic.Name = task.Name;

                    taskStatistic.Site = task.Site;
                    // Counts the site's configured points, not the task's items, so it can differ
                    // from the level counts; for example, a site with 8 points and 5 rated items
                    // gives InspectPointCount 8.
                    taskStatistic.InspectPointCount = task.Site.TestPoints.Count;

                    int AttentionCount = 0;
                    int CriticalDefectCount = 0;
                    int EmergencyDefectCount = 0;
                    int GeneralDefectCount = 0;
                    int NormalCount = 0;
                    foreach (var item in task.Items)
                    {
                        // Items without targets are counted at no level, and neither is an item
                        // whose system and user levels are both Unknown or any level outside the
                        // five below.
                        if (item.Targets != null && item.Targets.Count > 0)
                        {
                            // 判断缺陷等级
                            var defectType = item.SystemDefectType;
                            // 用户缺陷等级不为"未知"时用户添加的缺陷替换掉系统缺陷
                            if (item.UserDefectType != PelriBex.Navitir.Types.DefectType.Unknown)
                            {
                                // Example: system Attention with user General counts as General,
                                // while user Unknown keeps Attention.
                                defectType = item.UserDefectType;
                            }

                            if (defectType == PelriBex.Navitir.Types.DefectType.Attention)     // 需注意
                            {
                                AttentionCount++;
                            }
                            else if (defectType == PelriBex.Navitir.Types.DefectType.Critical)   // 危急
                            {
                                CriticalDefectCount++;
                            }
                            else if (defectType == PelriBex.Navitir.Types.DefectType.Emergency)    // 紧急
                            {
                                EmergencyDefectCount++;
                            }
                            else if (defectType == PelriBex.Navitir.Types.DefectType.General)   // 一般
                            {
                                GeneralDefectCount++;
                            }
                            else if (defectType == PelriBex.Navitir.Types.DefectType.OK)   // 正常
                            {
                                NormalCount++;
                            }
                        }
                    }
                    taskStatistic.AttentionCount = AttentionCount;
                    taskStatistic.CriticalDefectCount = CriticalDefectCount;
                    taskStatistic.EmergencyDefectCount = EmergencyDefectCount;
                    taskStatistic.GeneralDefectCount = GeneralDefectCount;
                    taskStatistic.NormalCount = NormalCount;
                    TaskStatistics.Add(taskStatistic);
                }
            }
        }
    }
}
