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
        public string ID { get;  set; }

        public int GetEmergencyCount()
        {
            int count = TaskItemDatas.Count(item => item.DefectResult == DefectType.Emergency);
            count += DailyItemDatas.Count(item => item.DefectResult == DefectType.Emergency);
            return count;
        }

        public int GetCriticalCount()
        {
            int count = TaskItemDatas.Count(item => item.DefectResult == DefectType.Defect);
            count += DailyItemDatas.Count(item => item.DefectResult == DefectType.Defect);
            return count;
        }

        public int GetGeneralCount()
        {
            int count = TaskItemDatas.Count(item => item.DefectResult == DefectType.Abnormal);
            count += DailyItemDatas.Count(item => item.DefectResult == DefectType.Abnormal);
            return count;
        }

        public int GetAttentionCount()
        {
            int count = TaskItemDatas.Count(item => item.DefectResult == DefectType.Suspect);
            count += DailyItemDatas.Count(item => item.DefectResult == DefectType.Suspect);
            return count;
        }

        public int GetNormalCount()
        {
            int count = TaskItemDatas.Count(item => item.DefectResult == DefectType.Normal);
            count += DailyItemDatas.Count(item => item.DefectResult == DefectType.Normal);
            return count;
        }

        public int GetTotalCount()
        {
            int count = TaskItemDatas.Count(item => item.DefectResult != DefectType.None);
            count += DailyItemDatas.Count(item => item.DefectResult != DefectType.None);
            return count;
        }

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
