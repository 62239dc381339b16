/*
 * Builds one statistics row per distinct test point from reportData.Dailys and publishes the list
 * through reportData.DailyStatistics. The constructor attaches the still-empty list, so ReportData
 * sees the rows once LoadData fills it. A second LoadData call appends another set of rows with
 * continuing indexes. ReportDataTaskDailyStatistics sums these rows, so its totals include them
 * only if it runs after this LoadData.
 */
using PelriBex.XCloud.Report.WordUtils;
using System;
using System.Collections.Generic;

namespace PelriBex.XCloud.Report.Model.OtherModeData
{
    /// <summary>
    /// 日常任务按设备统计
    /// </summary>
    public class ReportDataDailyStatistics
    {
        private List<DailyStatistic> DailyStatistics;
        private ReportData reportData;

        public ReportDataDailyStatistics(ReportData reportData)
        {
            this.reportData = reportData;
            this.DailyStatistics = new List<DailyStatistic>();
            reportData.DailyStatistics = DailyStatistics;
        }

        public void LoadData()
        {
            if (reportData.Dailys != null)
            {
                // First pass collects distinct points by ID in first-seen order, so rows follow
                // the order in which points first appear in Dailys.
                List<TestPoint> pointInfos = new List<TestPoint>();
                foreach (var daily in reportData.Dailys)
                {
                    if (!pointInfos.Exists(a => String.Equals(a.ID, daily.PointInfo.ID)))
                    {
                        pointInfos.Add(daily.PointInfo);
                    }
                }
                foreach (var pointInfo in pointInfos)
                {
                    // Second pass gathers every daily record of this point. Each record counts
                    // once in SumCount whether or not it has targets, and the Index below numbers
                    // rows 1, 2, 3 in that order.
                    var ls = reportData.Dailys.FindAll(a => String.Equals(a.PointInfo.ID, pointInfo.ID));
                    DailyStatistic dailyStatistic = new DailyStatistic();
                    dailyStatistic.Index = DailyStatistics.Count + 1;
                    dailyStatistic.PointInfo = pointInfo;
                    dailyStatistic.SumCount = ls.Count;
                    int AttentionCount = 0;
                    int CriticalDefectCount = 0;
                    int EmergencyDefectCount = 0;
                    int GeneralDefectCount = 0;
                    int NormalCount = 0;
                    foreach (var xx in ls)
                    {
                        // Records without targets count in SumCount but at no level, as do levels
                        // outside the five below, so the five counts can total less than SumCount.
                        // Example: three records, two with targets rated Attention and one without
                        // targets, give SumCount 3 and AttentionCount 2.
                        if (xx.Targets != null && xx.Targets.Count > 0)
                        {
                            // 判断缺陷等级
                            var defectType = xx.SystemDefectType;
                            // 用户缺陷等级不为"未知"时用户添加的缺陷替换掉系统缺陷
                            if (xx.UserDefectType != PelriBex.Navitir.Types.DefectType.Unknown)
                            {
                                // A user level other than Unknown overrides the system level; for
                                // example, system General with user Critical counts as Critical.
                                defectType = xx.UserDefectType;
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
                    dailyStatistic.AttentionCount = AttentionCount;
                    dailyStatistic.CriticalDefectCount = CriticalDefectCount;
                    dailyStatistic.EmergencyDefectCount = EmergencyDefectCount;
                    dailyStatistic.GeneralDefectCount = GeneralDefectCount;
                    dailyStatistic.NormalCount = NormalCount;
                    DailyStatistics.Add(dailyStatistic);
                }
            }
        }
    }
}
