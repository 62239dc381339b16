/*
 * Progress view for synchronizing per ledger ID. Each phase has a begin call, a failure call,
 * progress given as a value out of a total, and a completion call with lists of succeeded and
 * failed IDs. Daily work is tracked by inspection data IDs, and ledger and template work by point
 * IDs. SynComplateAll ends the whole run.
 */
using PelriBex.Navitir.Controller.VO.Daily;
using PelriBex.Navitir.Types;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.ViewModel.Daily
{
    public interface ISynDailyViewModel
    {
        List<SynDailyVO> SynDailyVOList { set; }

        string Title { set; }

        string BtnText { set; }
        void DailyBegin(LedgerID ledgerID);
        void DailyBegin(LedgerID ledgerID, List<InspectDataID> inspectDataIDList);
        void Failed(LedgerID ledgerID, string message);
        void Process(LedgerID ledgerID, int value, int totalValue);
        void Complate(LedgerID ledgerID, List<InspectDataID> successList, List<InspectDataID> failedList);
        void LedgerBegin(LedgerID ledgerID);
        void TemplateBegin(LedgerID ledgerID, List<PointID> pointIDList);
        void LedgerFailed(LedgerID ledgerID, string message);
        void LedgerProcess(LedgerID ledgerID, int value, int totalValue);
        void LedgerComplate(LedgerID ledgerID, List<PointID> successList, List<PointID> failedList);
        void SynComplateAll();
    }
}
