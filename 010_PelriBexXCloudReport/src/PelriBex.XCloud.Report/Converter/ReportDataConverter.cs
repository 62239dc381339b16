/*
 * Turns inspection reports and task reports into the report model. ReportInspectDataConverter maps
 * each inspection record to a numbered Daily. ReportTaskConverter builds one Task whose numbered
 * items come from the task's item data. Both look up point, device and location in the shared
 * Ledger by ID, pass temperatures through the supplied TemperatureConverter and round them to two
 * decimals, write each shot date in three text forms, and flatten targets and attachments into
 * numbered lists. Each class keeps its own private copy of ToSite and ToTestPoint.
 */
using PelriBex.Navitir.TypeConverter;
using PelriBex.Utils;
using PelriBex.Utils.IR;
using PelriBex.XCloud.Report.Model;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Report.Entity;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PelriBex.XCloud.Report.Converter
{
    public static class ReportInspectDataConverter
    {
        /// <summary>
        /// The order of InspectionPointList is kept: the n-th record becomes the Daily with Index
        /// n, so three records give 1, 2 and 3. This replaces the placeholder 1 that ToDaily sets.
        /// </summary>
        public static ReportData ToReportData(InspectionPointReport inspectReport, TemperatureConverter temperatureConverter)
        {
            List<Daily> dailyList = new List<Daily>();
            inspectReport.InspectionPointList.ForEach(inspectData =>
            {
                Daily daily = ToDaily(inspectData, inspectReport.Ledger, temperatureConverter);
                daily.Index = dailyList.Count + 1;
                dailyList.Add(daily);

            });
            return new ReportData(dailyList);
        }

        /// <summary>
        /// Copies the ledger's ID, name, date and user code, then adds one TestPoint per ledger
        /// inspection point, numbered 1, 2, 3 in list order over the 0 that ToTestPoint sets. A
        /// null InspectionPointList skips the loop through the null-conditional call.
        /// </summary>
        private static Site ToSite(Ledger ledger)
        {
            Site site = new Site()
            {
                ID = ledger.ID,
                Name = ledger.Name,
                ModifiedDate = ledger.ModifiedDate,
                CreateDate = ledger.ModifiedDate,
                UserName = ledger.UserCode
            };
            ledger.InspectionPointList?.ForEach(point =>
            {
                TestPoint testPoint = ToTestPoint(ledger, new PelriBex.Navitir.Types.PointID(point.ID));
                testPoint.Index = site.TestPoints.Count + 1;
                site.TestPoints.Add(testPoint);
            });
            return site;
        }

        /// <summary>
        /// The point is matched by ID in InspectionPointList, then its DeviceID and LocationID are
        /// matched in DeviceList and LocationList. List.Find returns null when nothing matches, so
        /// a missing point, device or location makes the next member access throw a
        /// NullReferenceException. UserName and ModifiedDate are left empty.
        /// </summary>
        private static TestPoint ToTestPoint(Ledger ledger, PelriBex.Navitir.Types.PointID pointID)
        {
            var point = ledger.InspectionPointList.Find(a => string.Equals(a.ID, pointID.ID));
            var device = ledger.DeviceList.Find(a => string.Equals(a.ID, point.DeviceID));
            var location = ledger.LocationList.Find(a => string.Equals(a.ID, point.LocationID));
            return new TestPoint()
            {
                Index = 0,
                ID = point.ID,
                Location = location.Name,
                Device = device.Name,
                DeviceNo = device.DeviceNo,
                Part = point.Part,
                Phase = point.Phase,
                UserName = "",
                ModifiedDate = ""
            };
        }

        /// <summary>
        /// PointInfo is the record's own TestPoint, which keeps Index 0. Site is rebuilt from the
        /// whole ledger for every record, so each Daily carries all ledger points.
        /// </summary>
        private static Daily ToDaily(InspectionData inspectionData, Ledger ledger, TemperatureConverter temperatureConverter)
        {
            TestPoint testPoint = ToTestPoint(ledger, new PelriBex.Navitir.Types.PointID(inspectionData.PointID));
            // Index 1 is a placeholder. The shot date is written three ways: a full timestamp with
            // seconds, the date only, and the date with the Chinese year, month and day
            // characters. File names are the last segment of the IR and DC paths, and the file and
            // storage paths both keep the full path.
            Daily daily = new Daily()
            {
                Index = 1,
                ID = inspectionData.ID,
                Weather = inspectionData.Weather,
                WindSpeed = inspectionData.WindSpeed,
                Temperature = temperatureConverter.KelvinToLocal(inspectionData.Temperature),
                Humidity = inspectionData.Humidity,
                Distance = inspectionData.Distance,
                IRFileName = System.IO.Path.GetFileName(inspectionData.IRPath),
                DCFileName = System.IO.Path.GetFileName(inspectionData.DCPath),
                IRFilePath = inspectionData.IRPath,
                DCFilePath = inspectionData.DCPath,
                IRStoragePath = inspectionData.IRPath,
                DCStoragePath = inspectionData.DCPath,
                ShootDate = inspectionData.ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss"),
                ShootDate2 = inspectionData.ShotDateTime.ToString("yyyy-MM-dd"),
                ShootDate3 = inspectionData.ShotDateTime.ToString("yyyy年MM月dd日"),

                SystemDefectTypeText = DefectTypeConvert.GetDefectDescribe(inspectionData.SystemDefectResult),
                UserDefectTypeText = DefectTypeConvert.GetDefectDescribe(inspectionData.UserDefectResult),
                UserDefectText = inspectionData.UserDefectText,
                SystemDefectType = inspectionData.SystemDefectResult,
                UserDefectType = inspectionData.UserDefectResult,

                UserName = inspectionData.UserName,
                PointInfo = testPoint,
                Site = ToSite(ledger),
                Emissivity = inspectionData.Emissivity
            };
            // Rounds to two decimals by formatting and reparsing, so 23.456 becomes "23.46" and
            // then 23.46. Both steps use the current culture, so the decimal separator
            // round-trips.
            daily.Temperature = float.Parse(daily.Temperature.ToString("0.00"));
            // A null TargetList leaves Targets and TargetMaxT untouched and keeps the record's own
            // UserDefectText.
            if (inspectionData.TargetList != null)
            {
                string userDefectText = "";
                inspectionData.TargetList.ForEach(roi =>
                {
                    // Targets are numbered 1, 2, 3 in list order. int.Parse throws FormatException
                    // when a target ID is not an integer. Max and Min go through KelvinToLocal,
                    // and the defect types are kept only as description text.
                    Target target = new Target()
                    {
                        Index = daily.Targets.Count + 1,
                        ID = int.Parse(roi.ID),
                        Max = temperatureConverter.KelvinToLocal(roi.MaxTemperature),
                        Min = temperatureConverter.KelvinToLocal(roi.MinTemperature),
                        Name = roi.Name,
                        SystemDefectType = DefectTypeConvert.GetDefectDescribe(roi.SystemDefectType),
                        UserDefectType = DefectTypeConvert.GetDefectDescribe(roi.UserDefectType),
                        UserDefectText = roi.UserDefectText
                    };
                    target.Max = float.Parse(target.Max.ToString("0.00"));
                    target.Min = float.Parse(target.Min.ToString("0.00"));
                    daily.Targets.Add(target);

                    if (!string.IsNullOrEmpty(target.UserDefectText))
                    {
                        userDefectText += target.UserDefectText + ";";
                    }

                    // This runs inside the loop, so after each target the Daily's UserDefectText
                    // is replaced by the text so far without its trailing ";". Targets with "A",
                    // "" and "B" end with "A;B". If no target has text, the record's own
                    // UserDefectText stays.
                    if (!string.IsNullOrEmpty(userDefectText))
                    {
                        daily.UserDefectText = userDefectText.Substring(0, userDefectText.Length - 1);
                    }
                });
                // TargetMaxT is the highest rounded Max, so maxima 35.2 and 41.75 give 41.75. The
                // count check keeps Max from throwing on an empty sequence.
                if (daily.Targets.Count > 0)
                {
                    daily.TargetMaxT = daily.Targets.Max(a => a.Max);
                }
            }

            //未设置显示缺陷类型  置缺陷类型
            if (inspectionData.UserDefectResult != PelriBex.Navitir.Types.DefectType.Unknown)
            {
                // With a user defect type set, DefectText takes the user text and stays unset when
                // that text is empty. With Unknown, it uses the system defect description.
                if (!string.IsNullOrEmpty(daily.UserDefectText))
                {
                    daily.DefectText = daily.UserDefectText;
                }
            }
            else
            {
                daily.DefectText = daily.SystemDefectTypeText;
            }
            // A null AttachmentList adds nothing. Each attachment is numbered from 1, keeps its IR
            // and DC paths with file names taken from them, and gets its shot date as a full
            // timestamp.
            inspectionData.AttachmentList?.ForEach(exs =>
            {
                daily.AtDatas.Add(new Attachment()
                {
                    Index = daily.AtDatas.Count + 1,
                    IRFileName = System.IO.Path.GetFileName(exs.IRPath),
                    DCFileName = System.IO.Path.GetFileName(exs.DCPath),
                    IRFilePath = exs.IRPath,
                    DCFilePath = exs.DCPath,
                    DCStoragePath = exs.DCPath,
                    IRStoragePath = exs.IRPath,
                    ShootDate = exs.ShotDate.ToString("yyyy-MM-dd HH:mm:ss")
                });
            });
            return daily;
        }
    }

    public static class ReportTaskConverter
    {
        /// <summary>
        /// Builds a single Task with its creation date in the same three text forms and one Site
        /// from the ledger. Items keep the order of TaskItemDataList and get Index 1, 2, 3 over
        /// ToTaskItem's placeholder. The result wraps a one-element task list.
        /// </summary>
        public static ReportData ToReportData(TaskReport taskReport, TemperatureConverter temperatureConverter)
        {
            PelriBex.XCloud.Report.Model.Task task = new PelriBex.XCloud.Report.Model.Task()
            {
                Index = 0,
                ID = taskReport.Task.ID,
                Name = taskReport.Task.Name,
                CreateDate = taskReport.Task.CreatedDate.ToString("yyyy-MM-dd HH:mm:ss"),
                CreateDate2 = taskReport.Task.CreatedDate.ToString("yyyy-MM-dd"),
                CreateDate3 = taskReport.Task.CreatedDate.ToString("yyyy年MM月dd日"),
                Site = ToSite(taskReport.Ledger),
            };
            taskReport.Task.TaskItemDataList.ForEach(taskItem =>
            {
                TaskItem item = ToTaskItem(taskItem, taskReport.Ledger, temperatureConverter);
                item.Index = task.Items.Count + 1;
                task.Items.Add(item);
            });
            return new ReportData(new List<PelriBex.XCloud.Report.Model.Task>() { task });
        }

        /// <summary>
        /// Does the same mapping as the inspection converter: ledger header fields plus one
        /// numbered TestPoint per ledger point.
        /// </summary>
        private static Site ToSite(Ledger ledger)
        {
            Site site = new Site()
            {
                ID = ledger.ID,
                Name = ledger.Name,
                ModifiedDate = ledger.ModifiedDate,
                CreateDate = ledger.ModifiedDate,
                UserName = ledger.UserCode
            };
            ledger.InspectionPointList?.ForEach(point =>
            {
                TestPoint testPoint = ToTestPoint(ledger, new PelriBex.Navitir.Types.PointID(point.ID));
                testPoint.Index = site.TestPoints.Count + 1;
                site.TestPoints.Add(testPoint);
            });
            return site;
        }

        private static TestPoint ToTestPoint(Ledger ledger, PelriBex.Navitir.Types.PointID pointID)
        {
            var point = ledger.InspectionPointList.Find(a => string.Equals(a.ID, pointID.ID));
            var device = ledger.DeviceList.Find(a => string.Equals(a.ID, point.DeviceID));
            var location = ledger.LocationList.Find(a => string.Equals(a.ID, point.LocationID));
            return new TestPoint()
            {
                Index = 0,
                ID = point.ID,
                Location = location.Name,
                Device = device.Name,
                DeviceNo = device.DeviceNo,
                Part = point.Part,
                Phase = point.Phase,
                UserName = "",
                ModifiedDate = ""
            };
        }

        /// <summary>
        /// The ambient temperature goes through ToLocal with TemperatureUnit.Celsiur as the source
        /// unit, while target maxima and minima go through KelvinToLocal. No Site is set here.
        /// UserDefectText starts as "", so the user text comes only from targets.
        /// </summary>
        private static TaskItem ToTaskItem(TaskItemData taskItemData, Ledger ledger, TemperatureConverter temperatureConverter)
        {
            TestPoint testPoint = ToTestPoint(ledger, new PelriBex.Navitir.Types.PointID(taskItemData.PointID));
            TaskItem taskItem = new TaskItem()
            {
                Index = 1,
                ID = taskItemData.ID,
                Weather = taskItemData.Weather,
                WindSpeed = taskItemData.WindSpeed,
                Temperature = temperatureConverter.ToLocal(taskItemData.Temperature, PelriBex.Utils.TemperatureUnit.Celsiur),
                Humidity = taskItemData.Humidity,
                Distance = taskItemData.Distance,
                Emissivity = taskItemData.Emissivity,
                IRFileName = System.IO.Path.GetFileName(taskItemData.IRPath),
                DCFileName = System.IO.Path.GetFileName(taskItemData.DCPath),
                IRFilePath = taskItemData.IRPath,
                DCFilePath = taskItemData.DCPath,
                IRStoragePath = taskItemData.IRPath,
                DCStoragePath = taskItemData.DCPath,
                ShootDate = taskItemData.ShotDate.ToString("yyyy-MM-dd HH:mm:ss"),
                ShootDate2 = taskItemData.ShotDate.ToString("yyyy-MM-dd"),
                ShootDate3 = taskItemData.ShotDate.ToString("yyyy年MM月dd日"),
                ModifiedDate = taskItemData.ModifiedDate.ToString("yyyy-MM-dd HH:mm:ss"),
                SystemDefectTypeText = DefectTypeConvert.GetDefectDescribe(taskItemData.SystemDefectType),
                UserDefectTypeText = DefectTypeConvert.GetDefectDescribe(taskItemData.UserDefectType),
                SystemDefectType = taskItemData.SystemDefectType,
                UserDefectType = taskItemData.UserDefectType,

                UserName = taskItemData.UserName,
                UserDefectText = "",
                PointInfo = testPoint
            };
            // Uses the same two-decimal rounding, so 19.996 gives "20.00" and then 20.
            taskItem.Temperature = float.Parse(taskItem.Temperature.ToString("0.00"));
            if (taskItemData.TargetList != null)
            {
                string userDefectText = "";
                taskItemData.TargetList.ForEach(roi =>
                {
                    Target target = new Target()
                    {
                        Index = taskItem.Targets.Count + 1,
                        ID = int.Parse(roi.ID),
                        Max = temperatureConverter.KelvinToLocal(roi.MaxTemperature),
                        Min = temperatureConverter.KelvinToLocal(roi.MinTemperature),
                        Name = roi.Name,
                        SystemDefectType = DefectTypeConvert.GetDefectDescribe(roi.SystemDefectType),
                        UserDefectText = roi.UserDefectText,
                        UserDefectType = DefectTypeConvert.GetDefectDescribe(roi.UserDefectType)
                    };
                    target.Max = float.Parse(target.Max.ToString("0.00"));
                    target.Min = float.Parse(target.Min.ToString("0.00"));
                    taskItem.Targets.Add(target);

                    if (!string.IsNullOrEmpty(target.UserDefectText))
                    {
                        userDefectText += target.UserDefectText + ";";
                    }
                });
                if (taskItem.Targets.Count > 0)
                {
                    float Max = taskItem.Targets.Max(a => a.Max);
                    taskItem.TargetMaxT = Max;
                }
                // The trailing ";" is cut once, after the loop, so texts "X" and "Y" give "X;Y".
                if (!string.IsNullOrEmpty(userDefectText))
                {
                    taskItem.UserDefectText = userDefectText.Substring(0, userDefectText.Length - 1);
                }
            }

            //未设置显示缺陷类型  置缺陷类型
            if (taskItemData.UserDefectType != PelriBex.Navitir.Types.DefectType.Unknown)
            {
                // With a user defect type set and user text present, DefectText takes the user
                // defect type description rather than the text itself. With no user text,
                // DefectText stays unset. With Unknown, it uses the system description.
                if (!string.IsNullOrEmpty(taskItem.UserDefectText))
                {
                    taskItem.DefectText = taskItem.UserDefectTypeText;
                }
            }
            else
            {
                taskItem.DefectText = taskItem.SystemDefectTypeText;
            }
            // Attachments are mapped as for a Daily, and a null list adds nothing.
            taskItemData.AttachmentList?.ForEach(exs =>
            {
                taskItem.AtDatas.Add(new PelriBex.XCloud.Report.Model.Attachment()
                {
                    Index = taskItem.AtDatas.Count + 1,
                    IRFileName = System.IO.Path.GetFileName(exs.IRPath),
                    DCFileName = System.IO.Path.GetFileName(exs.DCPath),
                    IRFilePath = exs.IRPath,
                    DCFilePath = exs.DCPath,
                    IRStoragePath = exs.IRPath,
                    DCStoragePath = exs.DCPath,
                    ShootDate = exs.ShotDate.ToString("yyyy-MM-dd HH:mm:ss")
                });
            });
            return taskItem;
        }
    }
}
