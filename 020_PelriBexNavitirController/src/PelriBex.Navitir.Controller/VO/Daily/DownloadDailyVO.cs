/*
 * Holds a ledger's ID and name plus its row position.
 */
namespace PelriBex.Navitir.Controller.VO.Daily
{
    public class DownloadDailyVO
    {
        public string ID { get; set; }

        public string LedgerName { get; set; }

        public int RowIndex { get; set; }
    }
}
