/*
 * Summarizes a ledger for listing: ID, name, date as text, template validity, a template state
 * that may be null, and two inspection-point counts.
 */
using PelriBex.Navitir.Types;

namespace PelriBex.Navitir.Controller.VO.Ledger
{
    public class LedgerVO
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Date { get; set; }
        public bool IsTemplateValid { get; set; }
        public TemplateState? State { get; set; }
        public int InspectPointCount { get; set; }
        public int TemplateInspectPointCount { get; set; }
    }
}
