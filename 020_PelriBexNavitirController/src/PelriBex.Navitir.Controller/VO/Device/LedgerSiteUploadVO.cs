/*
 * Names a ledger site for upload by its ID and name.
 */
namespace PelriBex.Navitir.Controller.VO.Device
{
    public class LedgerSiteUploadVO
    {
        public string ID { get; set; }

        public string Name { get; set; }
    }
}
