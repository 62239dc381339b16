/*
 * Resolves storage paths as strings for a task or a ledger, and for daily data per ledger; Init
 * returns a Result.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;

namespace NORVAVAN.PdmIR.Domain.Storage
{
    /// <summary>
    /// 存储文件提供者
    /// </summary>
    public interface IStorageProvider
    {
        Result Init();
        string GetTaskStorage(TaskID taskID);
        string GetLedgerStorage(LedgerID ledgerID);
        string GetDailyStorage(LedgerID ledgerID);
    }
}
