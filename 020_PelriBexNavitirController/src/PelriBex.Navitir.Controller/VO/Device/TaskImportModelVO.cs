/*
 * Holds one importable task row: identifiers, ledger name, timestamps as strings, download type
 * and error text, a ledger sync flag, and inspection counts.
 */
using System;

namespace PelriBex.Navitir.Controller.VO.Device
{
    public class TaskImportModelVO
    {
        public String Id { get; set; }
        public String Name { get; set; }
        public String LedgerName { get; set; }

        public String CreateDateTime { get; set; }
        public String UpdateDateTime { get; set; }

        public DownType DownType { get; set; }

        public String DownErrorInfor { get; set; }

        public bool SynLedger { get; set; }

        /// <summary>
        /// The three counts start at zero until filled.
        /// </summary>
        public int InspectPointCount { get; set; } = 0;

        public int ComplatedCount { get; set; } = 0;

        public int DefectCount { get; set; } = 0;
    }
}
