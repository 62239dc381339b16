/*
 * Base for the upload and download controllers. It turns the ledger list into SynLedgerVO rows
 * and, as the ISynLedgerListener, forwards service callbacks to the view. It tracks completion on
 * two levels. isLedgerComplate marks the current ledger done and is polled by WaitLedgerComplate.
 * complateList counts finished ledgers; when it reaches the number of ledgers, a LedgerEvent
 * Import is published and the view's SynComplateAll is called. BindView must come before Load or
 * Syn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using PelriBex.Navitir.Controller.VO.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.Navitir.Types;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.Event;
using PelriBex.EventBus;

namespace PelriBex.Navitir.Controller.Ledger
{
    public abstract class SynLedgerBaseController: ISynLedgerListener
    {

        protected ISynLedgerViewModel view;
        protected List<SynLedgerVO> synLedgerVOList;
        private List<PointID> pointIDList;
        private bool isLedgerComplate;
        private List<LedgerID> complateList = new List<LedgerID>();

        public SynLedgerBaseController(List<LedgerInfoDTO> ledgerInfoDTOList) {
            this.synLedgerVOList = new List<SynLedgerVO>();
            ledgerInfoDTOList.ForEach(a =>
            {
                synLedgerVOList.Add(new SynLedgerVO()
                {
                    ID = a.ID,
                    Name=a.Name
                });
            });
        }

        public abstract void Load();
        public abstract void Syn();

        public void BindView(ISynLedgerViewModel view) { 
            this.view= view; 
        }

        public void OnBegin(LedgerID ledgerID)
        {
            // Resets the state for the current ledger. A null pointIDList means no template phase
            // was announced, so OnComplate marks the ledger done without comparing counts.
            pointIDList = null;
            isLedgerComplate = false;
            view.Begin(ledgerID);
        }

        public void OnTemplateBegin(LedgerID ledgerID, List<PointID> pointIDList)
        {
            this.pointIDList = pointIDList;
            view.TemplateBegin(ledgerID, pointIDList);
        }

        public void OnTemplateProcess(LedgerID ledgerID, int totalCount, int value)
        {
            view.Process(ledgerID,value,totalCount);
        }

        /// <summary>
        /// Static, so the lock is shared by every instance of every subclass.
        /// </summary>
        private static object obj=new object();
        public void OnComplate(LedgerID ledgerID, List<PointID> successList, List<PointID> failedList)
        {
            lock (obj)
            {
                // If 10 points were announced, 7 successes plus 3 failures mark the ledger
                // complete, while 8 in total would not. The ledger is added to complateList in
                // either case.
                if (pointIDList == null || pointIDList.Count == successList.Count+failedList.Count)
                {
                    isLedgerComplate = true;
                }
                complateList.Add(ledgerID);
                view.Complate(ledgerID, successList, failedList);
                SynComplate();
            }
        }

        public void OnFailed(LedgerID ledgerID, string message)
        {
            lock (obj)
            {
                // A failure always marks the ledger complete, so a waiting WaitLedgerComplate loop
                // ends.
                isLedgerComplate = true;
                complateList.Add(ledgerID);
                view.Failed(ledgerID, message);
                SynComplate();
            }
        }

        /// <summary>
        /// Per-point and template-complete callbacks are accepted but have no effect here.
        /// </summary>
        public void OnPointTemplateBegin(LedgerID ledgerID, PointID pointID)
        {
            
        }

        public void OnPointTemplateFailed(LedgerID ledgerID, PointID pointID, string message)
        {
            
        }

        public void OnPointTemplateSuccess(LedgerID ledgerID, PointID pointID)
        {
            
        }

        public void OnTemplateComplate(LedgerID ledgerID)
        {
        }

        private void SynComplate() {
            // With 3 ledgers, the third completion or failure triggers this. The list is then
            // replaced so a later Syn run counts from zero.
            if ( complateList.Count == this.synLedgerVOList.Count) {
                complateList = new List<LedgerID>();
                PelriBex.EventBus.EventBus.Current.Publish(new LedgerEvent(LedgerEventType.Import));
                view.SynComplateAll();
            }
        }

        /// <summary>
        /// Polls every 500 ms on a task until the flag is set. It never returns if neither OnFailed
        /// nor an OnComplate with matching counts arrives.
        /// </summary>
        public async System.Threading.Tasks.Task WaitLedgerComplate() {
            await new TaskFactory().StartNew(() =>
            {
                while (!isLedgerComplate)
                {
                    Thread.Sleep(500);
                }
            });
        }
    }
}
