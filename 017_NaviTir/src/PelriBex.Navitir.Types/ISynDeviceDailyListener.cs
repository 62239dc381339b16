/*
 * Callback contract with the same shape as the daily listener, except that every method also takes
 * a DeviceID. Calls can therefore be told apart by device as well as by ledger.
 */
using System.Collections.Generic;

namespace PelriBex.Navitir.Types
{
    public interface ISynDeviceDailyListener
    {
        void OnBegin(LedgerID ledgerID, DeviceID deviceID);
        /// <summary>
        /// The outcome comes back as two InspectDataID lists, one for successes and one for
        /// failures.
        /// </summary>
        void OnComplate(LedgerID ledgerID, DeviceID deviceID, List<InspectDataID> successList, List<InspectDataID> failedList);
        void OnFailed(LedgerID ledgerID,DeviceID deviceID,string message);

        void OnDailyBegin(LedgerID ledgerID, DeviceID deviceID, List<InspectDataID> inspectDataIDList);
        void OnInspectDataBegin(LedgerID ledgerID, DeviceID deviceID, InspectDataID inspectDataID);
        void OnInspectDataSuccess(LedgerID ledgerID, DeviceID deviceID, InspectDataID inspectDataID);
        void OnInspectDataFailed(LedgerID ledgerID, DeviceID deviceID, InspectDataID inspectDataID, string message);

        void OnDailyProcess(LedgerID ledgerID, DeviceID deviceID, int totalCount, int value);
        void OnDailyComplate(LedgerID ledgerID, DeviceID deviceID);
    }
}
