namespace PelriBex.XCloud.Report.Model
{
    using System;
    using System.Collections.Generic;
    /// <summary>
    /// 任务
    /// </summary>
    public class Task
    {
        /// <summary>
        /// Items and Site start non-null, so a task with no records still exposes an empty Items
        /// list and a blank Site. CreateDate, CreateDate2 and CreateDate3 are separate strings with
        /// separate keys, and nothing keeps them derived from one date.
        /// </summary>
        public Task()
        {
            Items = new List<TaskItem>();
            Site = new Site();
        }

        /// <summary>
        /// 记录编号，自增ID
        /// </summary>
        [BookMark("Index")]
        public int Index { get; set; }

        #region TaskInfo

        /// <summary>
        /// 记录在服务端保存的ID 
        /// </summary>
        [BookMark("ID")]
        public string ID { get; set; }
        /// <summary>
        /// 记录在服务端保存的Name 
        /// </summary>
        [BookMark("Name")]
        public string Name { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        [BookMark("CreateDate")]
        public String CreateDate { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [BookMark("CreateDate2")]
        public String CreateDate2 { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [BookMark("CreateDate3")]
        public String CreateDate3 { get; set; }

        /// <summary>
        /// 任务报表需要的 任务中的记录信息
        /// </summary>
        [BookMark("Items")]
        public List<TaskItem> Items { get; set; }
        /// <summary>
        /// 任务报表需要的 测温点信息
        /// </summary>
        [BookMark("Site")]
        public Site Site { get; set; }
        #endregion
    }
}
