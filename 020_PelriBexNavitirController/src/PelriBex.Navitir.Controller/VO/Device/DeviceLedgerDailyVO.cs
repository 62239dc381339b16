/*
 * Carries one site's daily figures: site name and identifier, a modification date stored as text,
 * counts for each result level, and two inspection-point totals.
 */
namespace PelriBex.Navitir.Controller.VO.Device
{
    public class DeviceLedgerDailyVO
    {
        /// <summary>
        /// Zeroes the five level counters only; the two point counts are not assigned here and keep
        /// their default of zero.
        /// </summary>
        public DeviceLedgerDailyVO()
        {
            EmergencyDefectCount = 0;
            CriticalDefectCount = 0;
            GeneralDefectCount = 0;
            AttentionCount = 0;
            NormalCount = 0;
        }

        public string SiteName
        {
            get;
            set;
        }

        /// <summary>
        /// Kept as a string, so any date formatting or parsing happens wherever it is set or read.
        /// </summary>
        public string ModifiedDate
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

        public string SiteUUID
        {
            get;
            set;
        }

        public int InspectPointCount
        {
            get;
            set;
        }

        /// <summary>
        /// A second point count held beside InspectPointCount; nothing in this class relates the
        /// two or checks one against the other.
        /// </summary>
        public int TemplateInspectPointCount
        {
            get;
            set;
        }
    }
}
