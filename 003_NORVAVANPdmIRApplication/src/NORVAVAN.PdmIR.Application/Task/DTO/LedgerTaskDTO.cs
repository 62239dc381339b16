/*
 * Holds one ledger's inspection tasks as plain data with no logic: the ledger's identity, name,
 * creator and creation date, its task DTOs, point totals, and a count for each defect level plus
 * Unknown. QueryLocalTaskService.QueryLedgerTask returns it, built by
 * TaskAssembler.ToLedgerTaskDTO from the ledger and its date-filtered tasks.
 */
using System;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Task.DTO
{
    /// <summary>
    /// 台账下的巡检任务
    /// </summary>
    public class LedgerTaskDTO
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public DateTime CreatedDate { get; set; }

        public string UserName { get; set; }

        public List<TaskDTO> TaskDTOList { get; set; }

        public int PointCount { get; set; }

        public int TemplateInspectPointCount { get; set; }

        public int NormalDefectCount { get; set; }

        public int AttentionDefectCount { get; set; }

        public int GeneralDefectCount { get; set; }

        public int CriticalDefectCount { get; set; }

        public int EmergencyDefectCount { get; set; }

        public int UnknownDefectCount { get; set; }
    }
}
