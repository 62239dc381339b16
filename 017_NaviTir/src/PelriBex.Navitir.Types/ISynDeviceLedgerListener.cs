/*
 * Callback contract for a ledger template synchronization on a device, keyed by LedgerID and
 * DeviceID. Unlike the daily listeners, its items are PointID values, reported through template
 * begin, point success or failure, and template progress callbacks.
 */
using System.Collections.Generic;

namespace PelriBex.Navitir.Types
{
    public interface ISynDeviceLedgerListener
    {
        void OnBegin(LedgerID ledgerID, DeviceID deviceID);
        void OnComplate(LedgerID ledgerID, DeviceID deviceID, List<PointID> successList, List<PointID> failedList);
        void OnFailed(LedgerID ledgerID, DeviceID deviceID,string message);

        void OnTemplateBegin(LedgerID ledgerID, DeviceID deviceID, List<PointID> pointIDList);
        void OnPointTemplateBegin(LedgerID ledgerID, DeviceID deviceID, PointID pointID);
        void OnPointTemplateSuccess(LedgerID ledgerID, DeviceID deviceID, PointID pointID);
        void OnPointTemplateFailed(LedgerID ledgerID, DeviceID deviceID, PointID pointID, string message);

        void OnTemplateProcess(LedgerID ledgerID, DeviceID deviceID, int totalCount, int value);
        void OnTemplateComplate(LedgerID ledgerID, DeviceID deviceID);
    }
}
