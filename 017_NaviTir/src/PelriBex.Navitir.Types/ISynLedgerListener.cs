/*
 * Ledger template synchronization callbacks without a DeviceID: a run begin, completion with
 * PointID success and failed lists, failure with a message, and per-point and progress calls.
 */
using System.Collections.Generic;

namespace PelriBex.Navitir.Types
{
    public interface ISynLedgerListener
    {
        void OnBegin(LedgerID ledgerID);
        void OnComplate(LedgerID ledgerID, List<PointID> successList, List<PointID> failedList);
        void OnFailed(LedgerID ledgerID, string message);

        void OnTemplateBegin(LedgerID ledgerID, List<PointID> pointIDList);
        void OnPointTemplateBegin(LedgerID ledgerID, PointID pointID);
        void OnPointTemplateSuccess(LedgerID ledgerID, PointID pointID);
        void OnPointTemplateFailed(LedgerID ledgerID, PointID pointID, string message);

        void OnTemplateProcess(LedgerID ledgerID, int totalCount, int value);
        void OnTemplateComplate(LedgerID ledgerID);
    }
}
