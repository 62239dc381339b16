/*
 * Flat, bookmark-tagged record for one row of the temperature-record table, built from either a
 * daily record or a task item. ToDaily copies a Daily. Both ToTask overloads copy a TaskItem and
 * take the site from their argument, and one of them takes file names and shoot date from a given
 * attachment instead of from the item. All three fill ShootDate2 and ShootDate3 as reformatted
 * copies of ShootDate, and leave both null when the conversion throws.
 */
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Report.WordUtils;
using System;
using System.Collections.Generic;

namespace PelriBex.XCloud.Report.Model.OtherModeData
{
    // 单个测温记录单
    public class TaskDaily
    {
        /// <summary>
        /// Starts with empty target and attachment lists and a new TestPoint so that a bare
        /// instance has no null collections. The conversion methods replace these with the source's
        /// values.
        /// </summary>
        public TaskDaily()
        {
            this.Targets = new List<Target>();
            this.AtDatas = new List<Attachment>();
            this.PointInfo = new TestPoint();
        }

        [BookMark("Index")]
        public int Index { get; set; }
        [BookMark("ID")]
        public string ID { get; set; }
        [BookMark("Weather")]
        public string Weather { get; set; }
        [BookMark("WindSpeed")]
        public float WindSpeed { get; set; }
        [BookMark("Temperature")]
        public float Temperature { get; set; }
        [BookMark("Humidity")]
        public float Humidity { get; set; }
        [BookMark("Distance")]
        public float Distance { get; set; }
        [BookMark("IRFileName")]
        public string IRFileName { get; set; }
        [BookMark("DCFileName")]
        public string DCFileName { get; set; }
        [BookMark("IRFilePath")]
        public string IRFilePath { get; set; }
        [BookMark("DCFilePath")]
        public string DCFilePath { get; set; }
        [BookMark("ShootDate")]
        public string ShootDate { get; set; }
        /// <summary>
        /// Date-only forms of ShootDate: ISO-style year-month-day here, and Chinese year/month/day
        /// style in ShootDate3.
        /// </summary>
        [BookMark("ShootDate2")]
        public string ShootDate2 { get; set; }
        [BookMark("ShootDate3")]
        public string ShootDate3 { get; set; }
        /// <summary>
        /// This field and UserDefectType hold display text, since the conversions store the
        /// sources' SystemDefectTypeText and UserDefectTypeText rather than their level values.
        /// </summary>
        [BookMark("SystemDefect")]
        public string SystemDefectType { get; set; }
        [BookMark("UserDefect")]
        public string UserDefectType { get; set; }
        [BookMark("UserDefectText")]
        public string UserDefectText { get; set; }
        [BookMark("DefectText")]
        public string DefectText { get; set; }
        [BookMark("Emissivity")]
        public float Emissivity { get; set; }
        [BookMark("UserName")]
        public string UserName { get; set; }
        [BookMark("TargetMaxT")]
        public float TargetMaxT { get; set; }
        [BookMark("Targets")]
        public List<Target> Targets { get; set; }
        [BookMark("AtDatas")]
        public List<Attachment> AtDatas { get; set; }

        [BookMark("PointInfo")]
        public TestPoint PointInfo { get; set; }

        [BookMark("Site")]
        public Site Site { get; set; }

        /// <summary>
        /// Copies a daily record field for field, including Emissivity. Neither ToTask overload
        /// sets Emissivity, so task rows keep 0 there.
        /// </summary>
        public TaskDaily ToDaily(Daily daily)
        {
            TaskDaily TaskDaily = new TaskDaily()
            {
                ID = daily.ID,
                Weather = daily.Weather,
                WindSpeed = daily.WindSpeed,
                Temperature = daily.Temperature,
                Humidity = daily.Humidity,
                Distance = daily.Distance,
                IRFileName = daily.IRFileName,
                DCFileName = daily.DCFileName,
                IRFilePath = daily.IRFilePath,
                DCFilePath = daily.DCFilePath,
                ShootDate = daily.ShootDate,
                SystemDefectType = daily.SystemDefectTypeText,
                UserDefectType = daily.UserDefectTypeText,
                UserDefectText = daily.UserDefectText,
                DefectText = daily.DefectText,
                Emissivity = daily.Emissivity,
                UserName = daily.UserName,
                TargetMaxT = daily.TargetMaxT,
                Targets = daily.Targets,
                AtDatas = daily.AtDatas,
                PointInfo = daily.PointInfo,
                Site = daily.Site
            };
            try
            {
                // Convert.ToDateTime parses using the current culture. A null ShootDate does not
                // throw but yields the minimum DateTime. An unparsable string throws, the
                // exception is swallowed, and both fields stay null while the rest of the row is
                // still returned.
                TaskDaily.ShootDate2 = Convert.ToDateTime(TaskDaily.ShootDate).ToString("yyyy-MM-dd");
                TaskDaily.ShootDate3 = Convert.ToDateTime(TaskDaily.ShootDate).ToString("yyyy年MM月dd日");

            }
            catch { }
            return TaskDaily;
        }

        /// <summary>
        /// Row for the task item itself: copies the item's fields but takes Site from the argument
        /// rather than from the item.
        /// </summary>
        public TaskDaily ToTask(TaskItem taskItem, Site Site)
        {
            TaskDaily TaskDaily = new TaskDaily()
            {
                ID = taskItem.ID,
                Weather = taskItem.Weather,
                WindSpeed = taskItem.WindSpeed,
                Temperature = taskItem.Temperature,
                Humidity = taskItem.Humidity,
                Distance = taskItem.Distance,
                IRFileName = taskItem.IRFileName,
                DCFileName = taskItem.DCFileName,
                IRFilePath = taskItem.IRFilePath,
                DCFilePath = taskItem.DCFilePath,
                ShootDate = taskItem.ShootDate,
                SystemDefectType = taskItem.SystemDefectTypeText,
                UserDefectType = taskItem.UserDefectTypeText,
                UserDefectText = taskItem.UserDefectText,
                DefectText = taskItem.DefectText,
                UserName = taskItem.UserName,
                TargetMaxT = taskItem.TargetMaxT,
                Targets = taskItem.Targets,
                AtDatas = taskItem.AtDatas,
                PointInfo = taskItem.PointInfo,
                Site = Site
            };
            try
            {
                // Same date handling as ToDaily, applied to the item's own ShootDate.
                TaskDaily.ShootDate2 = Convert.ToDateTime(TaskDaily.ShootDate).ToString("yyyy-MM-dd");
                TaskDaily.ShootDate3 = Convert.ToDateTime(TaskDaily.ShootDate).ToString("yyyy年MM月dd日");

            }
            catch { }
            return TaskDaily;
        }

        /// <summary>
        /// Row for one attachment of a task item. The IR and DC file names and paths and ShootDate
        /// come from the attachment, while weather, defect levels, targets and the point stay the
        /// item's.
        /// </summary>
        public TaskDaily ToTask(TaskItem taskItem, Attachment taskItemEx, Site Site)
        {
            TaskDaily TaskDaily = new TaskDaily()
            {
                ID = taskItem.ID,
                Weather = taskItem.Weather,
                WindSpeed = taskItem.WindSpeed,
                Temperature = taskItem.Temperature,
                Humidity = taskItem.Humidity,
                Distance = taskItem.Distance,
                IRFileName = taskItemEx.IRFileName,
                DCFileName = taskItemEx.DCFileName,
                IRFilePath = taskItemEx.IRFilePath,
                DCFilePath = taskItemEx.DCFilePath,
                ShootDate = taskItemEx.ShootDate,
                SystemDefectType = taskItem.SystemDefectTypeText,
                UserDefectType = taskItem.UserDefectTypeText,
                UserDefectText = taskItem.UserDefectText,
                DefectText = taskItem.DefectText,
                UserName = taskItem.UserName,
                TargetMaxT = taskItem.TargetMaxT,
                Targets = taskItem.Targets,
                AtDatas = taskItem.AtDatas,
                PointInfo = taskItem.PointInfo,
                Site = Site
            };
            try
            {
                // Here the dates derive from the attachment's ShootDate. An unparsable one leaves
                // both fields null without affecting the rest of the row.
                TaskDaily.ShootDate2 = Convert.ToDateTime(TaskDaily.ShootDate).ToString("yyyy-MM-dd");
                TaskDaily.ShootDate3 = Convert.ToDateTime(TaskDaily.ShootDate).ToString("yyyy年MM月dd日");

            }
            catch { }
            return TaskDaily;
        }
    }
}
