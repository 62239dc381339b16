/*
 * Summarizes one inspection task for listing: ID, name, ledger name, creation date as text, and
 * counts of inspection points, completed points and defects.
 */
using NORVAVAN.PdmIR.Application.Task.DTO;

namespace PelriBex.Navitir.Controller.VO.Task
{
    public class TaskVO
    {
        public string ID { get; set; }

        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 台账名称 
        /// </summary>
        public string LedgerName
        {
            get;
            set;
        }

        public string CreateDate
        {
            get;
            set;
        }

        /// <summary>
        /// A row position set by the caller for display; it is not tied to the ID.
        /// </summary>
        public int RowIndex
        {
            get;
            set;
        }

        /// <summary>
        /// 巡检点数
        /// </summary>
        public int InspectPointCount
        {
            get;
            set;
        }

        /// <summary>
        /// 已完成
        /// </summary>
        public int ComplatedCount
        {
            get;
            set;
        }

        /// <summary>
        /// 缺陷数
        /// </summary>
        public int DefectCount
        {
            get;
            set;
        }
    }
}
