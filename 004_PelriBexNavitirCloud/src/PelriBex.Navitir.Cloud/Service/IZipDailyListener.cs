/*
 * Callbacks for zipping one DailyInspectData. Success also supplies its LedgerID and the resulting
 * ZipFilePath, while failure gives only a message.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;

namespace PelriBex.Navitir.Cloud.Service
{
    public interface IZipDailyListener
    {
        void OnZipSuccess(LedgerID ledgerID, DailyInspectData dailyInspectData, ZipFilePath zipFilePath);
        void OnZipFailed(DailyInspectData dailyInspectData, string message);
    }
}
