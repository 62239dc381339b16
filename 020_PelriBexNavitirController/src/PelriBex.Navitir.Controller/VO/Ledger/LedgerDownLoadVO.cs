/*
 * Identifies a ledger to download by ID and name.
 */
namespace PelriBex.Navitir.Controller.VO.Ledger
{
    public class LedgerDownLoadVO
    {
        public string ID { get; set; }

        public string Name { get; set; }
    }
}
