/*
 * Identifies a ledger for export by ID, name and a date held as text.
 */
namespace PelriBex.Navitir.Controller.VO.Ledger
{
    public class LedgerExportVO
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public string Date { get; set; }
    }
}
