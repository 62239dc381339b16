/*
 * Request to generate QR codes for a ledger ID into an export directory.
 */
namespace NORVAVAN.PdmIR.Application.Ledger.Request
{
    /// <summary>
    /// 生成二维码请求
    /// </summary>
    public class GenerateQRCodeRequest
    {
        /// <summary>
        /// 台账ID
        /// </summary>
        public string LedgerID { get; private set; }

        /// <summary>
        /// 导出路径
        /// </summary>
        public string ExportDirectory{  get; private set; }

        /// <summary>
        /// Stores both arguments unchecked; setters are private.
        /// </summary>
        public GenerateQRCodeRequest(string ledgerId, string exportDirectory)
        {
            LedgerID = ledgerId;
            ExportDirectory = exportDirectory;
        }
    }
}
