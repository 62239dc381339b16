/*
 * Holds the current site, bay and equipment selection and which tree level is selected.
 */
using PelriBex.Navitir.Controller.Types;

namespace PelriBex.Navitir.Controller.VO.Daily
{
    public class DailyMainSelectVO
    {
        public string SelectSite { get; set; }

        public string SelectBay { get; set; }

        public string SelectEquipment { get; set; }

        public EquipmentLedgerItemType SelectTreeLevel { get; set; }
    }
}
