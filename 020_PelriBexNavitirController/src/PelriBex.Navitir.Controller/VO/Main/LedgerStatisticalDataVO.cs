/*
 * Gathers one ledger's totals: two inspection-point counts and the number of results at each
 * level, from emergency down to normal.
 */
namespace PelriBex.Navitir.Controller.VO.Main
{
    public class LedgerStatisticalDataVO
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public int InspectPointCount { get; set; }
        public int TemplateInspectPointCount { get; set; }
        public int EmergencyDefectCount { get; set; }
        public int CriticalDefectCount { get; set; }
        public int GeneralDefectCount { get; set; }
        public int AttentionCount { get; set; }
        public int NormalCount { get; set; }
    }
}
