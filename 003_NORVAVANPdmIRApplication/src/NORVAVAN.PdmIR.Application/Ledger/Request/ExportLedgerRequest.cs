/*
 * Request naming the ledger to export and the target directory; both properties have public
 * setters.
 */
namespace NORVAVAN.PdmIR.Application.Ledger.Request
{
    /// <summary>
    /// 导出台账请求
    /// </summary>
    public class ExportLedgerRequest
    {
        /// <summary>
        /// 台账ID
        /// </summary>
        public string LedgerID { get; set; }
        /// <summary>
        /// 导出台账目录
        /// </summary>
        public string ExportDir { get; set; }

        /// <summary>
        /// Stores both arguments as given, without checks.
        /// </summary>
        public ExportLedgerRequest(string ledgerID,string exportDir)
        {
            LedgerID = ledgerID;
            ExportDir = exportDir;
        }

    }
}
