/*
 * Root of the data handed to report rendering: the daily and task lists come from a constructor,
 * no constructor sets the five remaining BookMark-tagged properties, and LoadOtherData runs five
 * loaders that each get this same instance.
 */
namespace PelriBex.XCloud.Report.Model
{
    using PelriBex.XCloud.Report.Model.OtherModeData;
    using System.Collections.Generic;
    using PelriBex.Navitir.Types;

    public class ReportData
    {
        public ReportData(List<Daily> dailies)
        {
            this.Dailys = dailies;
        }
        public ReportData(List<Model.Task> tasks)
        {
            this.Tasks = tasks;
        }
        public ReportData(List<Daily> dailies, List<Model.Task> tasks)
        {
            this.Dailys = dailies;
            this.Tasks = tasks;
        }
        /// <summary>
        /// Only this constructor creates both lists; each single-list constructor leaves the other
        /// list null, so code reading both lists must allow for that.
        /// </summary>
        public ReportData()
        {
            this.Dailys = new List<Daily>();
            this.Tasks = new List<Model.Task>();
        }
        [BookMark("Dailys")]
        public List<Daily> Dailys { get; set; }
        [BookMark("Tasks")]
        public List<Task> Tasks { get; set; }
        [BookMark("TaskDailys")]
        public List<TaskDaily> TaskDailys { get; set; }
        [BookMark("DeviceInfos")]
        public List<OtherModeData.DefectInfo> DeviceInfos { get; set; }
        [BookMark("TaskStatistics")]
        public List<TaskStatistic> TaskStatistics { get; set; }
        [BookMark("DailyStatistics")]
        public List<DailyStatistic> DailyStatistics { get; set; }
        [BookMark("TaskDailyStatistic")]
        public TaskDailyStatistic TaskDailyStatistic { get; set; }

        /// <summary>
        /// The loaders run one after another in this fixed order on the same instance; a loader
        /// that reads a property set by an earlier one depends on this order, so keep it when
        /// adding or moving loaders.
        /// </summary>
        public void LoadOtherData()
        {
            var taskDaily = new ReportDataTaskDailys(this);
            taskDaily.LoadData();
            var defectInfo = new ReportDataDeviceInfos(this);
            defectInfo.LoadData();
            var taskStatistic = new ReportDataTaskStatistics(this);
            taskStatistic.LoadData();
            var dailyStatistic = new ReportDataDailyStatistics(this);
            dailyStatistic.LoadData();
            var taskDailyStatistic = new ReportDataTaskDailyStatistics(this);
            taskDailyStatistic.LoadData();
        }
    }
}
