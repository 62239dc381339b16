/*
 * Identifies a ledger to upload by ID and name.
 */
namespace PelriBex.Navitir.Controller.VO.Ledger
{
    public class LedgerUpLoadVO
    {
        public string ID { get; set; }
        public string Name { get; set; }
    }
}
