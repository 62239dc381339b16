/*
 * Callback contract for a daily synchronization keyed by a LedgerID. It has run-level begin,
 * complete and failed calls, and per-item calls for each InspectDataID.
 */
using System.Collections.Generic;

namespace PelriBex.Navitir.Types
{
    public interface ISynDailyListener
    {
        void OnBegin(LedgerID ledgerID);
        void OnComplate(LedgerID ledgerID, List<InspectDataID> successList,List<InspectDataID> failedList);
        void OnFailed(LedgerID ledgerID, string message);

        void OnDailyBegin(LedgerID ledgerID, List<InspectDataID> inspectDataIDList);
        void OnInspectDataBegin(LedgerID ledgerID, InspectDataID inspectDataID);
        void OnInspectDataSuccess(LedgerID ledgerID, InspectDataID inspectDataID);
        void OnInspectDataFailed(LedgerID ledgerID, InspectDataID inspectDataID, string message);

        /// <summary>
        /// Progress arrives as a totalCount and value pair rather than as a percentage.
        /// </summary>
        void OnDailyProcess(LedgerID ledgerID, int totalCount, int value);
        void OnDailyComplate(LedgerID ledgerID);
    }
}
