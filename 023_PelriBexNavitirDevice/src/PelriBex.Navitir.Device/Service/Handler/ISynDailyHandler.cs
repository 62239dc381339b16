/*
 * Declares syncing one ledger's daily inspection data from the device named by a DeviceID to the
 * local side, returning a Result.
 */
namespace PelriBex.Navitir.Device.Service.Handler
{
    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Daily.Entity;
    using PelriBex.Navitir.Types;

    public interface ISynDailyHandler
    {
        /// <summary>
        /// 异步同步日常巡检数据到本地.
        /// </summary>
        Result SynToLocal(LedgerID ledgerID, DailyInspectData dailyInspectData, DeviceID deviceID);
    }
}
