/*
 * Identifies a ledger for syncing by ID and name.
 */
namespace PelriBex.Navitir.Controller.VO.Ledger
{
    public class SynLedgerVO
    {
        public string ID { get; set; }
        public string Name { get; set; }
    }
}
