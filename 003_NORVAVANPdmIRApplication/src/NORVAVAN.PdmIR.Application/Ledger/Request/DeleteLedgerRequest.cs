namespace NORVAVAN.PdmIR.Application.Ledger.Request
{
    /// <summary>
    /// 删除台账请求
    /// </summary>
    public class DeleteLedgerRequest
    {
        /// <summary>
        /// 删除台账请求
        /// </summary>
        /// <param name="ledgerId">台账ID</param>
        public DeleteLedgerRequest(string ledgerId)
        {
            // The ID is stored as given, with no null or empty check, and cannot change after
            // construction.
            LedgerID = ledgerId;
        }

        /// <summary>
        /// 台账ID
        /// </summary>
        public string LedgerID { get;private set; }
    }
}
