/*
 * Lists one ledger for a device view: its ID, name, creation time as text, and two
 * inspection-point counts.
 */
namespace PelriBex.Navitir.Controller.VO.Device
{
    public class DeviceLedgerVO
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public string CreateDateTime { get; set; }

        public int InspectPointCount { get; set; }

        public int TemplateInspectPointCount
        {
            get;
            set;
        }
    }
}
