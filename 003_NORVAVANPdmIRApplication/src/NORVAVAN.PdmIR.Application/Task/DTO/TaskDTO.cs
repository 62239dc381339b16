/*
 * Describes one inspection task: its identity, creation date, owning ledger, creator, task items,
 * completed points, defect points and points per defect level. QueryLocalTaskService fills it
 * through TaskAssembler.ToTaskDTO from a stored task and its ledger. The class itself holds no
 * logic.
 */
using System;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Task.DTO
{
    public class TaskDTO
    {
        public string ID { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// 台账ID
        /// </summary>
        public string LedgerID { get; set; }
        /// <summary>
        /// 台账名称
        /// </summary>
        public string LedgerName { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 巡检项列表
        /// </summary>
        public List<TaskItemDTO> TaskItemList { get; set; }
        /// <summary>
        /// 缺陷点数
        /// </summary>
        public int DefectCount { get; set; }
        /// <summary>
        /// 已完成点数
        /// </summary>
        public int CompletedPoint { get; set; }

        /// <summary>
        /// Nothing in this class keeps the per-level counts consistent with DefectCount or with
        /// TaskItemList; whatever fills the object decides their values.
        /// </summary>
        public int NormalDefectCount { get; set; }

        public int AttentionDefectCount { get; set; }

        public int GeneralDefectCount { get; set; }

        public int CriticalDefectCount { get; set; }

        public int EmergencyDefectCount { get; set; }

        public int UnknownDefectCount { get; set; }
    }
}
