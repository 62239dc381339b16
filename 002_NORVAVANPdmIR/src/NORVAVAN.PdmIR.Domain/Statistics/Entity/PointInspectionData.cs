/*
 * Gathers the inspection results for one point and counts its items by defect grade. Every count
 * adds matches from both TaskItemDatas and DailyItemDatas, so both lists must be non-null before
 * any count is requested. QueryLedgerInspectionService fills all four lists, including the
 * attachments and targets copied from those items.
 */
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Domain.Statistics.Entity
{
    public class PointInspectionData
    {
        /// <summary>
        /// Set to the ID of the inspection point this data belongs to.
        /// </summary>
        public string ID { get;  set; }

        public int GetEmergencyCount()
        {
            int count = TaskItemDatas.Count(item => item.DefectResult == DefectType.Emergency);
            count += DailyItemDatas.Count(item => item.DefectResult == DefectType.Emergency);
            return count;
        }

        public int GetCriticalCount()
        {
            int count = TaskItemDatas.Count(item => item.DefectResult == DefectType.Critical);
            count += DailyItemDatas.Count(item => item.DefectResult == DefectType.Critical);
            return count;
        }

        public int GetGeneralCount()
        {
            int count = TaskItemDatas.Count(item => item.DefectResult == DefectType.General);
            count += DailyItemDatas.Count(item => item.DefectResult == DefectType.General);
            return count;
        }

        public int GetAttentionCount()
        {
            int count = TaskItemDatas.Count(item => item.DefectResult == DefectType.Attention);
            count += DailyItemDatas.Count(item => item.DefectResult == DefectType.Attention);
            return count;
        }

        public int GetNormalCount()
        {
            int count = TaskItemDatas.Count(item => item.DefectResult == DefectType.OK);
            count += DailyItemDatas.Count(item => item.DefectResult == DefectType.OK);
            return count;
        }

        /// <summary>
        /// Counts every item whose result is not Unknown. Example: task results Emergency, OK and
        /// Unknown, plus daily results OK and General, give GetNormalCount 2, GetTotalCount 4 and
        /// GetInspectCount 5.
        /// </summary>
        public int GetTotalCount()
        {
            int count = TaskItemDatas.Count(item => item.DefectResult != DefectType.Unknown);
            count += DailyItemDatas.Count(item => item.DefectResult != DefectType.Unknown);
            return count;
        }

        /// <summary>
        /// Counts all items whatever their result, Unknown included.
        /// </summary>
        public int GetInspectCount()
        {
            int count = TaskItemDatas.Count;
            count += DailyItemDatas.Count;
            return count;
        }

        public List<TaskItemData> TaskItemDatas { get; set; }

        public List<DailyInspectData> DailyItemDatas { get; set; }

        public List<TargetData> TargetDatas { get; set; }

        public List<AttachData> AttachDatas { get; set; }


    }
}
