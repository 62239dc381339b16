/*
 * Flattens daily records and task items into one numbered list of TaskDaily rows in
 * reportData.TaskDailys. Each daily record gives one row, and each task item gives one row
 * followed by one row per attachment. The constructor attaches the empty list, and LoadData
 * appends to it.
 */
using PelriBex.XCloud.Report.WordUtils;
using System;
using System.Collections.Generic;

namespace PelriBex.XCloud.Report.Model.OtherModeData
{
    /// <summary>
    /// 单个测温记录表
    /// </summary>
    public class ReportDataTaskDailys
    {

        private List<TaskDaily> TaskDailys;
        private ReportData reportData;

        public ReportDataTaskDailys(ReportData reportData)
        {
            this.reportData = reportData;
            this.TaskDailys = new List<TaskDaily>();
            reportData.TaskDailys = TaskDailys;
        }

        public void LoadData()
        {
            // Used only to call the conversion methods, which build and return new instances
            // without reading this one's fields.
            TaskDaily TaskDaily = new TaskDaily();
            int index = 1;
            if (reportData.Dailys != null)
            {
                foreach (var daily in reportData.Dailys)
                {
                    var TaskDaily2 = TaskDaily.ToDaily(daily);
                    TaskDaily2.Index = index;
                    TaskDailys.Add(TaskDaily2);
                    index++;
                }
            }

            // Index continues from the daily rows. Example: two daily records take 1 and 2, then a
            // task item with two attachments gets 3, and its attachments get 4 and 5.
            if (reportData.Tasks != null)
            {
                foreach (var task in reportData.Tasks)
                {
                    foreach (var item in task.Items)
                    {
                        var TaskDaily3 = TaskDaily.ToTask(item, task.Site);
                        TaskDaily3.Index = index;
                        TaskDailys.Add(TaskDaily3);
                        index++;
                        if (item.AtDatas != null)
                        {
                            foreach (var attachmen in item.AtDatas)
                            {
                                var TaskDaily4 = TaskDaily.ToTask(item, attachmen, task.Site);
                                TaskDaily4.Index = index;
                                TaskDailys.Add(TaskDaily4);
                                index++;

                            }
                        }

                    }
                }
            }
        }
    }
}
