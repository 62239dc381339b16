/*
 * Tracks a two-stage sync of ledgers and their daily data and reports it to a sync view. The class
 * is the listener for both the ledger-template service and the daily service. Completion callbacks
 * run under one static lock and record each finished ledger. Once every ledger is accounted for,
 * the class signals the view and publishes a ledger Import event. Subclasses show rows built from
 * the constructor's ledgers and run the sync in Syn. WaitDailyComplate and WaitLedgerComplate let
 * callers poll for the current ledger's stage to finish.
 */
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.VO.Daily;
using PelriBex.Navitir.Controller.ViewModel.Daily;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PelriBex.EventBus;

namespace PelriBex.Navitir.Controller.Daily
{
    public abstract class SynDailyBaseController : ISynLedgerListener, ISynDailyListener
    {
        protected ISynDailyViewModel view;
        /// <summary>
        /// Ledgers whose template stage has finished, whether it succeeded or failed.
        /// </summary>
        private List<LedgerID> complateLedgerList = new List<LedgerID>();
        /// <summary>
        /// Ledgers that will get no daily stage, because the template stage failed or had no
        /// success.
        /// </summary>
        private List<LedgerID> complateLedgerFailedList = new List<LedgerID>();
        /// <summary>
        /// Ledgers whose daily stage has ended, through either OnComplate or OnFailed.
        /// </summary>
        private List<LedgerID> complateDailyList = new List<LedgerID>();
        protected List<SynDailyVO> synDailyVOList;
        private List<PointID> templateSuccessList;
        private List<PointID> templateFailedList;
        private List<PointID> pointIDList;
        private List<InspectDataID> inspectDataIDList;
        /// <summary>
        /// Static, so one lock is shared by every instance of every subclass.
        /// </summary>
        static object obj = new object();
        bool isDailyComplate = false;
        bool isLedgerComplate = false;

        public abstract void Load();
        public abstract void Syn();

        public SynDailyBaseController(List<LedgerDailyViewDTO> ledgerDailyViewDTOList)
        {
            synDailyVOList = new List<SynDailyVO>();
            ledgerDailyViewDTOList.ForEach(ledger => synDailyVOList.Add(new SynDailyVO() { ID = ledger.Ledger.ID, Name = ledger.Ledger.Name }));
        }

        public void BindView(ISynDailyViewModel view)
        {
            this.view = view;
        }

        #region 日常工单的方法

        /// <summary>
        /// Calls made through ISynDailyListener reach this explicit implementation, not the public
        /// OnBegin of the ledger region. It clears the expected ID list and the completion flag for
        /// the new ledger.
        /// </summary>
        void ISynDailyListener.OnBegin(LedgerID ledgerID)
        {
            inspectDataIDList = null;
            isDailyComplate = false;
            view.DailyBegin(ledgerID);
        }
        public void OnDailyBegin(LedgerID ledgerID, List<InspectDataID> inspectDataIDList)
        {
            this.inspectDataIDList = inspectDataIDList;
            view.DailyBegin(ledgerID, inspectDataIDList);
        }
        public void OnDailyProcess(LedgerID ledgerID, int totalCount, int value)
        {
            view.Process(ledgerID, value, totalCount);
        }
        public void OnComplate(LedgerID ledgerID, List<InspectDataID> successList, List<InspectDataID> failedList)
        {
            lock (obj)
            {
                // With no announced ID list the stage counts as complete. Otherwise every
                // announced item must be accounted for: with 5 IDs, 3 successes plus 2 failures
                // sets the flag, but 3 plus 1 does not. The ledger is recorded as done either way.
                if (inspectDataIDList is null || inspectDataIDList.Count == successList.Count + failedList.Count)// 判断是否都加载绘制完成
                {
                    isDailyComplate = true;
                }
                complateDailyList.Add(ledgerID);
                view.Complate(ledgerID, successList, failedList);
                SynComplate();
            }
        }
        void ISynDailyListener.OnFailed(LedgerID ledgerID, string message)
        {
            lock (obj)
            {
                isDailyComplate = true;
                complateDailyList.Add(ledgerID);
                view.Failed(ledgerID, message);
                SynComplate();
            }
        }
        public void OnInspectDataBegin(LedgerID ledgerID, InspectDataID inspectDataID) { }
        public void OnInspectDataFailed(LedgerID ledgerID, InspectDataID inspectDataID, string message) { }
        public void OnInspectDataSuccess(LedgerID ledgerID, InspectDataID inspectDataID) { }
        public void OnDailyComplate(LedgerID ledgerID) { }

        /// <summary>
        /// Fires once all ledgers are accounted for, counting those with a finished daily stage
        /// plus those whose daily stage was skipped. Example: with 3 ledgers, 2 daily completions
        /// and 1 ledger failure give 2 + 1 = 3. Both lists are then reset for the next sync.
        /// </summary>
        private void SynComplate()
        {
            if (complateDailyList.Count + complateLedgerFailedList.Count == synDailyVOList.Count)
            {
                complateDailyList = new List<LedgerID>();
                complateLedgerFailedList = new List<LedgerID>();
                view.SynComplateAll();
                PelriBex.EventBus.EventBus.Current.Publish<LedgerEvent>(new LedgerEvent(LedgerEventType.Import));
            }
        }

        /// <summary>
        /// Polls the flag every 500 ms on a separate task and returns once a daily OnComplate or
        /// OnFailed has set it.
        /// </summary>
        public async System.Threading.Tasks.Task WaitDailyComplate()
        {
            await new TaskFactory().StartNew(() =>
            {
                while (!isDailyComplate)
                {
                    Thread.Sleep(500);
                }
            });
        }

        #endregion

        #region 台账的方法
        /// <summary>
        /// 同步台账是否都有模板成功过
        /// </summary>
        /// <returns></returns>
        public bool SynLedgerHaveSuccess()
        {
            // Null means the last template stage failed outright or has not reported yet.
            if (templateSuccessList is null)
            {
                return false;
            }
            // Zero successes with some failures falls through to false.
            if (templateSuccessList.Count > 0)
            {
                return true;
            }
            else
            {
                // 测试点没有检测项   需要下载日常 其他情况不需要
                if (templateSuccessList.Count == 0 && templateFailedList.Count == 0)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Starts the template stage for a ledger by clearing its expected point list and the
        /// completion flag.
        /// </summary>
        public void OnBegin(LedgerID ledgerID)
        {
            pointIDList = null;
            isLedgerComplate = false;
            view.LedgerBegin(ledgerID);
        }

        public void OnTemplateBegin(LedgerID ledgerID, List<PointID> pointIDList)
        {
            this.pointIDList = pointIDList;
            view.TemplateBegin(ledgerID, pointIDList);
        }

        public void OnTemplateProcess(LedgerID ledgerID, int totalCount, int value)
        {
            view.LedgerProcess(ledgerID, value, totalCount);
        }


        public void OnComplate(LedgerID ledgerID, List<PointID> successList, List<PointID> failedList)
        {
            lock (obj)
            {
                if (pointIDList is null || pointIDList.Count == successList.Count + failedList.Count)// 判断是否都加载绘制完成
                {
                    isLedgerComplate = true;
                }
                // Stored so that SynLedgerHaveSuccess, here and in subclasses, judges this
                // ledger's result.
                templateSuccessList = successList;
                templateFailedList = failedList;
                complateLedgerList.Add(ledgerID);
                if (!SynLedgerHaveSuccess())
                {
                    // A ledger without any template success will not get a daily stage, so it is
                    // counted here toward SynComplate's total.
                    complateLedgerFailedList.Add(ledgerID);
                }
                view.LedgerComplate(ledgerID, successList, failedList);

                SynLedgerComplate();
            }
        }

        public void OnFailed(LedgerID ledgerID, string message)
        {
            lock (obj)
            {
                isLedgerComplate = true;
                // Clearing the lists makes SynLedgerHaveSuccess return false, so no daily download
                // follows for this ledger.
                templateSuccessList = null;
                templateFailedList = null;
                complateLedgerList.Add(ledgerID);
                complateLedgerFailedList.Add(ledgerID);
                view.Failed(ledgerID, message);

                SynLedgerComplate();
            }
        }

        public void OnPointTemplateBegin(LedgerID ledgerID, PointID pointID) { }
        public void OnPointTemplateSuccess(LedgerID ledgerID, PointID pointID) { }
        public void OnPointTemplateFailed(LedgerID ledgerID, PointID pointID, string message) { }
        public void OnTemplateComplate(LedgerID ledgerID) { }

        /// <summary>
        /// Acts when every ledger has finished its template stage. If all of them failed, no daily
        /// stage will run, so the view is told at once. Otherwise SynComplate checks whether the
        /// daily stages already account for the rest. The ledger list is then reset and an Import
        /// event is published.
        /// </summary>
        private void SynLedgerComplate()
        {
            if (complateLedgerList.Count == synDailyVOList.Count)
            {
                if (complateLedgerFailedList.Count == complateLedgerList.Count)
                {
                    complateLedgerFailedList = new List<LedgerID>();
                    view.SynComplateAll();
                }
                else
                {
                    SynComplate();
                }
                complateLedgerList = new List<LedgerID>();
                PelriBex.EventBus.EventBus.Current.Publish<LedgerEvent>(new LedgerEvent(LedgerEventType.Import));
            }
        }

        /// <summary>
        /// Polls the flag every 500 ms on a separate task until a ledger OnComplate or OnFailed
        /// sets it.
        /// </summary>
        public async System.Threading.Tasks.Task WaitLedgerComplate()
        {
            await new TaskFactory().StartNew(() =>
            {
                while (!isLedgerComplate)
                {
                    Thread.Sleep(500);
                }
            });
        }

        #endregion
    }
}
