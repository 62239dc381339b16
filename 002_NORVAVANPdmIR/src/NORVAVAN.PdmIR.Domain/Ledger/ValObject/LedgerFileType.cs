/*
 * Enumerates ledger file formats; with no values assigned, ZIP is 0, FZIP is 1 and EXCEL is 2.
 */
namespace NORVAVAN.PdmIR.Domain.Ledger.ValObject
{
    public enum LedgerFileType
    {
        ZIP,
        FZIP,
        EXCEL
    }
}
