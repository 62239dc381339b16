/*
 * Source format of a ledger import; Zip follows Excel as value 1.
 */
namespace PelriBex.Navitir.Controller.VO.Ledger
{
    /// <summary>
    /// 台账导入类型
    /// </summary>
    public enum EnumLedgerImportType
    {
        Excel = 0,
        Zip,
    }
}
