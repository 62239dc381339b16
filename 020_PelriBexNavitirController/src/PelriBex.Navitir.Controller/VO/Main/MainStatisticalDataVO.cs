/*
 * Holds overall totals: the number of ledgers and inspection points, and how many results fall
 * into each level, emergency, critical, general, attention and normal.
 */
namespace PelriBex.Navitir.Controller.VO.Main
{
    public class MainStatisticalDataVO
    {
        /// <summary>
        /// 台账数
        /// </summary>
        public int LedgerCount
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike the level counters, this has no description; no rule here requires the five level
        /// counts to add up to it.
        /// </summary>
        public int InspectPointCount
        {
            get;
            set;
        }

        /// <summary>
        /// 紧急缺陷统计
        /// </summary>
        public int EmergencyDefectCount
        {
            get;
            set;
        }

        /// <summary>
        /// 严重缺陷统计
        /// </summary>
        public int CriticalDefectCount
        {
            get;
            set;
        }

        /// <summary>
        /// 一般缺陷统计
        /// </summary>
        public int GeneralDefectCount
        {
            get;
            set;
        }

        /// <summary>
        /// 关注缺陷统计
        /// </summary>
        public int AttentionCount
        {
            get;
            set;
        }

        /// <summary>
        /// 正常统计
        /// </summary>
        public int NormalCount
        {
            get;
            set;
        }
    }
}
