/*
 * Holds one inspection point's row: its site, bay and equipment, its counts per defect level, and
 * a daily count.
 */
namespace PelriBex.Navitir.Controller.VO.Daily
{
    public class DailyTestPointVO
    {
        public string PointID { get; set; }

        public string SiteID { get; set; }

        public string Site { get; set; }

        public string Bay { get; set; }

        public string Equipment { get; set; }

        public string EquipmentNo { get; set; }

        public string PointName { get; set; }

        public int EmergencyDefectCount { get; set; }

        public int CriticalDefectCount { get; set; }

        public int GeneralDefectCount { get; set; }

        public int AttentionCount { get; set; }

        public int NormalCount { get; set; }

        public int DailyCount { get; set; }
    }
}
