/*
 * Plain data holder for one task as listed from the cloud: its ID, name, creation date, ledger and
 * user names, plus integer counters such as InspectPointCount, ComplatedCount and the OK,
 * attention and defect counts. It has no behaviour of its own.
 */
using System;

namespace NORVAVAN.PdmIR.Domain.Task.Entity
{
    /// <summary>
    /// 任务信息（云端任务列表）
    /// </summary>
    public class TaskInfo
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public DateTime CreatedDate { get; set; }
        public string LedgerName { get; set; }
        public string UserName { get; set; }
        public int InspectPointCount { get; set; }
        public int ComplatedCount { get; set; }
        public int OKCount { get; set; }
        public int AttentionCount { get; set; }
        public int CriticalDefectCount { get; set; }
        public int EmergencyDefectCount { get; set; }
        public int GeneralDefectCount { get; set; }
    }
}
