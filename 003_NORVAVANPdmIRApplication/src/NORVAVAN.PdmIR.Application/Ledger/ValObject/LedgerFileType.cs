/*
 * Ledger file formats: a ZIP archive or an Excel workbook.
 */
namespace NORVAVAN.PdmIR.Application.Ledger.ValObject
{
    /// <summary>
    /// 台账文件类型
    /// </summary>
    public enum LedgerFileType
    {
        ZIP,
        EXCEL
    }
}
