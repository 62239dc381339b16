/*
 * Shared listener base for ledger sync screens: subclasses fill synLedgerVOList and implement Load
 * and Syn, and this class forwards each callback to the bound view. For each ledger, OnBegin
 * clears the expected point list and the completion flag, and OnTemplateBegin records the expected
 * points. OnComplate or OnFailed then set the flag that WaitLedgerComplate polls and add the
 * ledger to complateLedgerList. When that list reaches the size of synLedgerVOList,
 * SynLedgerComplate publishes a LedgerEvent of type Import and notifies the view.
 */
using System;
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application.Device.Service;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Types;
using PelriBex.EventBus;
using PelriBex.Navitir.Controller.Event;
using System.Threading.Tasks;

namespace PelriBex.Navitir.Controller.Device
{
    public abstract class SynDeviceLedgerBaseController : ISynDeviceLedgerListener
    {
        /// <summary>
        /// Static, so all controllers derived from this base share one lock for completion
        /// callbacks.
        /// </summary>
        private static object obj = new object();
        protected ISynLedgerViewModel view;
        protected List<SynDeviceLedgerVO> synLedgerVOList;
        protected List<LedgerID> complateLedgerList = new List<LedgerID>();
        private List<PointID> pointIDList;
        private bool isLedgerComplate = false;

        protected SynDeviceLedgerBaseController()
        {
        }

        public abstract void Load();

        public abstract void Syn();

        public void BindView(ISynLedgerViewModel view)
        {
            this.view = view;
        }

        #region ISynDeviceLedgerListener

        public void OnBegin(LedgerID ledgerID, DeviceID deviceID)
        {
            pointIDList = null;
            isLedgerComplate = false;
            view.Begin(ledgerID, deviceID);
        }

        public void OnTemplateBegin(LedgerID ledgerID, DeviceID deviceID, List<PointID> pointIDList)
        {
            this.pointIDList = pointIDList;
            view.TemplateBegin(ledgerID, pointIDList, deviceID);
        }

        public void OnTemplateProcess(LedgerID ledgerID, DeviceID deviceID, int totalCount, int value)
        {
            view.Process(ledgerID, value, totalCount, deviceID);
        }

        public void OnComplate(LedgerID ledgerID, DeviceID deviceID, List<PointID> successList, List<PointID> failedList)
        {
            lock (obj)
            {
                // A ledger counts as finished when no point list was announced, or when successes
                // plus failures cover every announced point. With 10 points, 7 successes and 3
                // failures set the flag, while 7 and 2 leave it false.
                if (pointIDList == null || pointIDList.Count == (successList.Count + failedList.Count))
                {
                    isLedgerComplate = true;
                }
                complateLedgerList.Add(ledgerID);
                view.Complate(ledgerID, deviceID, successList, failedList);
                SynLedgerComplate();
            }
        }

        public void OnFailed(LedgerID ledgerID, DeviceID deviceID, string message)
        {
            lock (obj)
            {
                 // A failure always sets the flag, however many points were processed.
                 isLedgerComplate = true;
                complateLedgerList.Add(ledgerID);
                view.Failed(ledgerID, message, deviceID);
                SynLedgerComplate();
            }
        }

        public void OnPointTemplateBegin(LedgerID ledgerID, DeviceID deviceID, PointID pointID)
        {
        }

        public void OnPointTemplateFailed(LedgerID ledgerID, DeviceID deviceID, PointID pointID, string message)
        {
        }

        public void OnPointTemplateSuccess(LedgerID ledgerID, DeviceID deviceID, PointID pointID)
        {
        }
        public void OnTemplateComplate(LedgerID ledgerID, DeviceID deviceID)
        {
        }


        #endregion

        #region 台账同步完成

        public virtual void SynLedgerComplate()
        {
            // The subclass constructor must already have set synLedgerVOList. This method is
            // virtual, and the device-export subclass overrides it to drop the event publish.
            if (complateLedgerList.Count == synLedgerVOList.Count)
            {
                complateLedgerList = new List<LedgerID>();
                PelriBex.EventBus.EventBus.Current.Publish(new LedgerEvent(LedgerEventType.Import));
                view.SynComplateAll();
            }
        }
        #endregion

       

        public async System.Threading.Tasks.Task WaitLedgerComplate()
        {
            await new TaskFactory().StartNew(() =>
            {
                while (true)
                {
                    // Polled every 500 ms on a pool thread; OnBegin clears the flag, and
                    // OnComplate or OnFailed set it.
                    if (isLedgerComplate ==true)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(500);
                }
            });
        }
    }
}
