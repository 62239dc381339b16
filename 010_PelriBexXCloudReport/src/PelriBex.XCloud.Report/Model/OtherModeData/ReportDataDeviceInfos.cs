/*
 * Lists every daily record that carries a system or user defect level, then every item of every
 * task, as rows of the abnormal-device table in reportData.DeviceInfos. The constructor attaches
 * the empty list to reportData, and LoadData fills it, numbering rows with one running index
 * across both sources.
 */
using PelriBex.XCloud.Report.WordUtils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelriBex.XCloud.Report.Model.OtherModeData
{
    /// <summary>
    /// 异常设备缺陷
    /// </summary>
    public class ReportDataDeviceInfos
    {
        private List<DefectInfo> DeviceInfos;
        private ReportData reportData;

        public ReportDataDeviceInfos(ReportData reportData)
        {
            this.reportData = reportData;
            this.DeviceInfos = new List<DefectInfo>();
            reportData.DeviceInfos = DeviceInfos;
        }

        public void LoadData()
        {
            // The two loops share this counter, so task rows continue after daily rows: two daily
            // defects get 1 and 2, and the first task item gets 3.
            int index = 1;
            if (reportData.Dailys != null)
            {
                foreach (var daily in reportData.Dailys)
                {
                    // Only daily records with a level above zero are listed, while the task items
                    // below are listed whatever their level.
                    if (daily.SystemDefectType > 0 || daily.UserDefectType > 0)
                    {
                        // A positive user level takes precedence over the system level for the
                        // displayed level text.
                        DefectInfo defectInfo = new DefectInfo()
                        {
                            Index = index,
                            Location = daily.PointInfo.Location,
                            Device = daily.PointInfo.Device,
                            DefectType = daily.UserDefectType > 0 ? daily.UserDefectTypeText : daily.SystemDefectTypeText,
                            DefectText = daily.UserDefectText,
                            PointInfo = daily.PointInfo,
                            Max = daily.TargetMaxT
                        };
                        if (daily.Targets != null && daily.Targets.Count > 0)
                        {
                            foreach (var target in daily.Targets)
                            {
                                // Max starts at TargetMaxT and is raised to any larger target Max;
                                // for example, TargetMaxT 40 with targets 38 and 45 yields 45.
                                if (TypeConversion.AsFloat(defectInfo.Max) < target.Max)
                                {
                                    defectInfo.Max = target.Max;
                                }
                            }
                        }
                        DeviceInfos.Add(defectInfo);
                        index++;
                    }
                }
            }

            if (reportData.Tasks != null)
            {
                foreach (var task in reportData.Tasks)
                {
                    foreach (var item in task.Items)
                    {
                        // Task rows leave Max unset, so it starts at 0 and ends as the largest
                        // target Max, or 0 when there are no targets or none exceeds 0.
                        DefectInfo defectInfo = new DefectInfo()
                        {
                            Index = index,
                            Location = item.PointInfo.Location,
                            Device = item.PointInfo.Device,
                            DefectType = item.UserDefectType > 0 ? item.UserDefectTypeText : item.SystemDefectTypeText,
                            DefectText = item.UserDefectText,
                            PointInfo = item.PointInfo,
                        };
                        if (item.Targets != null && item.Targets.Count > 0)
                        {
                            foreach (var target in item.Targets)
                            {
                                if (TypeConversion.AsFloat(defectInfo.Max) < target.Max)
                                {
                                    defectInfo.Max = target.Max;
                                }
                            }
                        }
                        DeviceInfos.Add(defectInfo);
                        index++;
                    }
                }
            }
        }
    }
}
