using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Task.DTO
{
    /// <summary>
    /// 本地任务
    /// </summary>
    public class TaskViewDTO
    {
        /// <summary>
        /// 任务ID
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 任务名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 台账ID
        /// </summary>
        public string LedgerID { get; set; }
        /// <summary>
        /// 台账名称
        /// </summary>
        public string LedgerName { get; set; }

        /// <summary>
        /// 紧急缺陷数量
        /// </summary>
        public int EmergencyDefectCount { get; set; }

        /// <summary>
        /// 重要缺陷数量
        /// </summary>
        public int CriticalDefectCount { get; set; }

        /// <summary>
        /// 一般缺陷数量
        /// </summary>
        public int GeneralDefectCount { get; set; }

        /// <summary>
        /// 注意缺陷数量
        /// </summary>
        public int AttentionCount { get; set; }

        /// <summary>
        /// 正常数量
        /// </summary>
        public int NormalCount { get; set; }

        /// <summary>
        /// 当前任务项总共的点的数量
        /// </summary>
        public int TotalCount { get; set; }

        /// <summary>
        /// The task-level counts above are stored values, not sums over this list, and nothing here
        /// recalculates them when it changes. The list itself is null until assigned.
        /// </summary>
        public List<TaskItemViewDTO> taskItemViews { get; set; }
    }
}
