/*
 * Wraps a ledger identifier string together with a ChacheEnable flag, which the constructor sets
 * to true.
 */
namespace PelriBex.Navitir.Types
{
    public class LedgerID
    {
        public string ID { get; set; }

        public bool ChacheEnable { get; set; }

        public LedgerID(string id)
        {
            this.ID = id;
            this.ChacheEnable = true;
        }
    }
}
