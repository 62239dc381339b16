/*
 * A flat summary row for one task: name, creation date, ledger name, creator, and counts of
 * inspect points, completed points and defects.
 */
using System;

namespace NORVAVAN.PdmIR.Application.Task.DTO
{
    public class TaskInfoDTO
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public DateTime CreatedDate { get; set; }

        public string LedgerName { get; set; }

        public string UserName { get; set; }

        public int InspectPointCount { get; set; }

        public int ComplatedCount { get; set; }

        public int DefectCount { get; set; }
    }
}
