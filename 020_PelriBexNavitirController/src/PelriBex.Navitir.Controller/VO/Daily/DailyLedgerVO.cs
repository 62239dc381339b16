/*
 * Holds one site's daily-inspection ledger summary for display: names and dates as strings, counts
 * per defect level, and inspect-point totals.
 */
namespace PelriBex.Navitir.Controller.VO.Daily
{
    public class DailyLedgerVO
    {
        /// <summary>
        /// All five result counts start at zero.
        /// </summary>
        public DailyLedgerVO()
        {
            EmergencyDefectCount = 0;
            CriticalDefectCount = 0;
            GeneralDefectCount = 0;
            AttentionCount = 0;
            NormalCount = 0;
        }

        public string SiteName { get; set; }

        public string CreateDate { get; set; }

        public string ModifiedDate { get; set; }

        public int EmergencyDefectCount { get; set; }

        public int CriticalDefectCount { get; set; }

        public int GeneralDefectCount { get; set; }

        public int AttentionCount { get; set; }

        public int NormalCount { get; set; }

        public string SiteUUID { get; set; }

        public int InspectPointCount { get; set; }

        public int TemplateInspectPointCount { get; set; }
    }
}
