/*
 * Row of PM_TaskItemROI identified by TaskItemUUID plus ID together, recording a named region's
 * Max and Min values with separate system and user defect codes and texts; a task item can own
 * several rows that differ only in ID.
 */
using PelriBex.XCloud.Repository.Base;
using System;

namespace PelriBex.XCloud.Repository.DataBase.Model
{
    public class TaskItemRoiModel : BaseModel
    {
        /// <summary>
        /// 巡检基础数据UUID
        /// </summary>
        public String TaskItemUUID { get; set; }

        public Int32 ID { get; set; }

        public String Name { get; set; }

        public Single Max { get; set; }

        public Single Min { get; set; }

        public Int32 SystemDefectType { get; set; }

        public String SystemDefectText { get; set; }

        public Int32 UserDefectType { get; set; }

        public String UserDefectText { get; set; }
    }
}
