using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;

namespace NORVAVAN.PdmIR.Domain.Ledger.File
{
    using Ledger = NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger;

    /// <summary>
    /// FZip 文件转换为 Ledger
    /// </summary>
    public interface ILedgerFileRepository
    {
        /// <summary>
        /// 把 FZip 文件中的内容转换为 Ledger 对象
        /// </summary>
        Result<Ledger> ConvertLedger(LedgerFile ledgerFile);

        /// <summary>
        /// 获取转换后的缓存 Ledger 对象
        /// </summary>
        Ledger GetLedger(LedgerID ledgerID);

        /// <summary>
        /// 清楚转换后的缓存 Ledger 对象
        /// </summary>
        void ClearCahce(Ledger ledger);

        /// <summary>
        /// 把一个台账导出管理FZip文件
        /// </summary>
        Result ToFZipFile(Ledger ledger, ZipFilePath zipFilePath);

    }
}
