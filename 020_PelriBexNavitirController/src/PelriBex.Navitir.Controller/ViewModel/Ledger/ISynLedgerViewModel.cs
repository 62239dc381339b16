/*
 * Ledger sync result view keyed by ledger only. The controller sets the rows, title and button
 * text, and reports Begin, TemplateBegin, Process, Failed and Complate for each ledger, plus
 * SynComplateAll.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Types;

namespace PelriBex.Navitir.Controller.ViewModel.Ledger
{
    using System.Collections.Generic;

    public interface ISynLedgerViewModel
    {
        List<SynLedgerVO> SynLedgerResultVOList
        {
            set;
        }

        string Title
        {
            set;
        }

        string BtnText
        {
            set;
        }

        void Begin(LedgerID ledgerID);

        void TemplateBegin(LedgerID ledgerID, List<PointID> pointIDList);

        /// <summary>
        /// Unlike the device-side sync view, no DeviceID is passed.
        /// </summary>
        void Failed(LedgerID ledgerID, string message);

        void Complate(LedgerID ledgerID, List<PointID> successList, List<PointID> failedList);

        void Process(LedgerID ledgerID, int value, int totalValue);

        void SynComplateAll();
    }
}
