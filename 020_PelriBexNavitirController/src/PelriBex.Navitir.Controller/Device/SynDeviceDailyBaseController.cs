using PelriBex.EventBus;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.ViewModel.Device;
using System;
using System.Threading.Tasks;
using PelriBex.Navitir.Types;
using PelriBex.Navitir.Controller.VO.Device;
using System.Collections.Generic;
namespace PelriBex.Navitir.Controller.Device
{
    /// <summary>
    /// 设备台账点数据同步基础类
    /// </summary>
    public abstract class SynDeviceDailyBaseController : ISynDeviceLedgerListener, ISynDeviceDailyListener
    {
        /// <summary>
        /// 同步锁
        /// </summary>
        private static object obj = new object();
        /// <summary>
        /// 台账已完成的列表
        /// </summary>
        private List<LedgerID> complateLedgerList = new List<LedgerID>();
        /// <summary>
        /// 台账已报失败的列表
        /// </summary>
        private List<LedgerID> complateLedgerFailedList = new List<LedgerID>();
        /// <summary>
        /// 巡检记录已完成的列表
        /// </summary>
        private List<LedgerID> complateDailyList = new List<LedgerID>();
        /// <summary>
        /// 视图接口
        /// </summary>
        protected ISynDeviceDailyViewModel view;
        /// <summary>
        /// 待同步巡检记录列表
        /// </summary>
        protected List<SynDeviceDailyVO> synDailyVOList;
        /// <summary>
        /// 同步台账成功的巡检点模板列表
        /// </summary>
        private List<PointID> templateSuccessList;
        /// <summary>
        /// 同步台账失败的巡检点模板列表
        /// </summary>
        private List<PointID> templateFailedList;
        /// <summary>
        /// 台账巡检点ID列表
        /// </summary>
        private List<PointID> pointIDList;
        /// <summary>
        /// 巡检记录巡检项ID列表
        /// </summary>
        private List<InspectDataID> inspectDataIDList;
        /// <summary>
        /// 标记巡检记录是否已同步完成
        /// </summary>
        private bool isDailyComplate = false;
        /// <summary>
        /// 标记台账是否已同步完成
        /// </summary>
        private bool isLedgerComplate = false;

        /// <summary>
        /// 加载数据
        /// </summary>
        public abstract void Load();
        /// <summary>
        /// 同步巡检记录
        /// </summary>
        public abstract void Syn();
        /// <summary>
        /// 绑定视图
        /// </summary>
        /// <param name="view"></param>
        public void BindView(ISynDeviceDailyViewModel view)
        {
            // Must be bound before any sync starts, because every callback writes to view.
            this.view = view;
        }

        /// <summary>
        /// 开始同步
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="deviceID"></param>
        void ISynDeviceDailyListener.OnBegin(LedgerID ledgerID, DeviceID deviceID)
        {
            // Daily-stage begin, reached only through ISynDeviceDailyListener. The public OnBegin
            // serves the ledger stage. Resetting the flag makes WaitDailyComplate block again for
            // this ledger.
            this.inspectDataIDList = null;
            this.isDailyComplate = false;
            this.view.DailyBegin(ledgerID, deviceID);
        }
        /// <summary>
        /// 开始同步巡检记录
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <param name="deviceID">设备编号</param>
        /// <param name="inspectDataIDList">台账巡检点ID列表</param>
        public void OnDailyBegin(LedgerID ledgerID, DeviceID deviceID, List<InspectDataID> inspectDataIDList)
        {
            // Kept so OnComplate can tell whether every announced record was reported.
            this.inspectDataIDList = inspectDataIDList;
            view.DailyBegin(ledgerID, deviceID, inspectDataIDList);
        }

        /// <summary>
        /// 同步中
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="deviceID"></param>
        /// <param name="totalCount"></param>
        /// <param name="value"></param>
        public void OnDailyProcess(LedgerID ledgerID, DeviceID deviceID, int totalCount, int value)
        {
            view.Process(ledgerID, deviceID, value, totalCount);
        }

        /// <summary>
        /// 同步完成
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="deviceID"></param>
        /// <param name="successList"></param>
        /// <param name="failedList"></param>
        public void OnComplate(LedgerID ledgerID, DeviceID deviceID, List<InspectDataID> successList, List<InspectDataID> failedList)
        {
            // The static lock is shared by all instances, and only the complete and failed
            // callbacks take it.
            lock (obj)
            {
                // The daily stage counts as finished when no record list was announced, or when
                // success plus failure covers every record: 10 announced with 8 succeeded and 2
                // failed is finished. Otherwise WaitDailyComplate keeps waiting.
                if (this.inspectDataIDList == null || inspectDataIDList.Count == successList.Count + failedList.Count)
                {
                    this.isDailyComplate = true;
                }
                // The ledger counts toward the run total even when its daily result was partial.
                this.complateDailyList.Add(ledgerID);
                view.Complate(ledgerID, deviceID, successList, failedList);
                SynComplate();
            }
        }

        /// <summary>
        /// 同步失败
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="deviceID"></param>
        /// <param name="message"></param>
        void ISynDeviceDailyListener.OnFailed(LedgerID ledgerID, DeviceID deviceID, string message)
        {
            lock (obj)
            {
                // A failure always releases WaitDailyComplate for this ledger.
                this.isDailyComplate = true;
                this.complateDailyList.Add(ledgerID);
                view.Failed(ledgerID, deviceID, message);
                SynComplate();
            }
        }
        /// <summary>
        /// 开始同步巡检记录明细项
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <param name="deviceID">设备编号</param>
        /// <param name="inspectDataID">台账巡检点ID</param>
        public void OnInspectDataBegin(LedgerID ledgerID, DeviceID deviceID, InspectDataID inspectDataID)
        {
        }

        /// <summary>
        /// 台账巡检点数据插入失败
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <param name="deviceID">设备编号</param>
        /// <param name="inspectDataID">台账巡检点ID</param>
        /// <param name="message">失败消息</param>
        public void OnInspectDataFailed(LedgerID ledgerID, DeviceID deviceID, InspectDataID inspectDataID, string message)
        {
        }

        /// <summary>
        /// 台账巡检点数据插入成功
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <param name="deviceID">设备编号</param>
        /// <param name="inspectDataID">台账巡检点ID</param>
        public void OnInspectDataSuccess(LedgerID ledgerID, DeviceID deviceID, InspectDataID inspectDataID)
        {
        }

        /// <summary>
        /// 结束同步巡检记录
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <param name="deviceID">设备编号</param>
        public void OnDailyComplate(LedgerID ledgerID, DeviceID deviceID)
        {
        }
        /// <summary>
        /// 巡检记录同步完成
        /// </summary>
        private void SynComplate()
        {
            // synDailyVOList is filled by the subclass and must be set before any callback
            // arrives. The run ends when every ledger has either finished its daily stage or
            // failed at the ledger stage: 3 daily plus 2 failed ledgers ends a run of 5.
            if (complateDailyList.Count + complateLedgerFailedList.Count == synDailyVOList.Count)
            {
                complateDailyList = new List<LedgerID>();
                this.view.SynComplateAll();
                PelriBex.EventBus.EventBus.Current.Publish(new LedgerEvent(LedgerEventType.Import));
            }
        }
        /// <summary>
        /// 等待巡检记录同步完成
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task WaitDailyComplate()
        {
            // Polls every 500 ms on a pool thread with no timeout. It returns only after a daily
            // OnFailed, or an OnComplate whose counts cover the record list.
            await new TaskFactory().StartNew(() =>
            {
                while (!isDailyComplate)
                {
                    System.Threading.Thread.Sleep(500);
                }
            });
        }
        /// <summary>
        /// 台账同步是否成功
        /// </summary>
        /// <returns></returns>
        public bool SynLedgerHaveSuccess()
        {
            // Null lists mean the ledger stage failed outright, since OnFailed clears them, or has
            // not completed yet.
            if (templateSuccessList == null || templateFailedList == null)
            {
                return false;
            }
            // Success means at least one template synced, or there was nothing to sync. 0
            // succeeded and 0 failed passes; 0 succeeded and 3 failed does not.
            return templateSuccessList.Count > 0 || (templateSuccessList.Count == 0 && templateFailedList.Count == 0) ? true : false;
        }
        /// <summary>
        /// 开始同步台账
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="deviceID"></param>
        public void OnBegin(LedgerID ledgerID, DeviceID deviceID)
        {
            // Ledger-stage begin, which resets the state so WaitLedgerComplate blocks again.
            pointIDList = null;
            isLedgerComplate = false;
            this.view.LedgerBegin(ledgerID, deviceID);
        }

        /// <summary>
        /// 开始同步巡检点模板
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <param name="deviceID">设备编号</param>
        /// <param name="pointIDList">台账巡检点ID列表</param>
        public void OnTemplateBegin(LedgerID ledgerID, DeviceID deviceID, List<PointID> pointIDList)
        {
            this.pointIDList = pointIDList;
            view.TemplateBegin(ledgerID, deviceID, pointIDList);
        }

        /// <summary>
        /// 台账同步进度
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="deviceID"></param>
        /// <param name="totalCount"></param>
        /// <param name="value"></param>
        public void OnTemplateProcess(LedgerID ledgerID, DeviceID deviceID, int totalCount, int value)
        {
            view.LedgerProcess(ledgerID, deviceID, value, totalCount);
        }

        /// <summary>
        /// 台账同步完成
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="deviceID"></param>
        /// <param name="successList"></param>
        /// <param name="failedList"></param>
        public void OnComplate(LedgerID ledgerID, DeviceID deviceID, List<PointID> successList, List<PointID> failedList)
        {
            lock (obj)
            {
                // Same completeness rule as the daily stage: the announced point count must equal
                // succeeded plus failed.
                if (pointIDList == null || pointIDList.Count == successList.Count + failedList.Count)
                {
                    this.isLedgerComplate = true;
                }
                this.templateSuccessList = successList;
                this.templateFailedList = failedList;
                complateLedgerList.Add(ledgerID);
                // A ledger with no template synced is recorded as failed, so SynComplate counts it
                // toward the total without a daily result.
                if (SynLedgerHaveSuccess() == false)
                {
                    complateLedgerFailedList.Add(ledgerID);
                }
                view.LedgerComplate(ledgerID, deviceID, successList, failedList);
                SynLedgerComplate();
            }
        }

        /// <summary>
        ///台账同步失败
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="deviceID"></param>
        /// <param name="message"></param>
        public void OnFailed(LedgerID ledgerID, DeviceID deviceID, string message)
        {
            lock (obj)
            {
                // Clearing the template lists makes SynLedgerHaveSuccess return false for this
                // ledger.
                this.isLedgerComplate = true;
                this.templateSuccessList = null;
                this.templateFailedList = null;
                complateLedgerList.Add(ledgerID);
                complateLedgerFailedList.Add(ledgerID);
                view.Failed(ledgerID, deviceID, message);
                SynLedgerComplate();
            }
        }

        /// <summary>
        /// 开始同步巡检点模板项
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <param name="deviceID">设备编号</param>
        /// <param name="pointID">台账巡检点ID</param>
        public void OnPointTemplateBegin(LedgerID ledgerID, DeviceID deviceID, PointID pointID)
        {
        }

        /// <summary>
        /// 台账巡检点同步成功
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <param name="deviceID">设备编号</param>
        /// <param name="pointID">台账巡检点ID</param>
        public void OnPointTemplateSuccess(LedgerID ledgerID, DeviceID deviceID, PointID pointID)
        {
        }

        /// <summary>
        /// 台账巡检点同步失败
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <param name="deviceID">设备编号</param>
        /// <param name="pointID">台账巡检点ID</param>
        /// <param name="message">失败消息</param>
        public void OnPointTemplateFailed(LedgerID ledgerID, DeviceID deviceID, PointID pointID, string message)
        {
        }

        /// <summary>
        /// 结速同步台账
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <param name="deviceID">设备编号</param>
        public void OnTemplateComplate(LedgerID ledgerID, DeviceID deviceID)
        {
        }
        /// <summary>
        /// 台账同步完成
        /// </summary>
        private void SynLedgerComplate()
        {
            // Runs once every ledger has finished the ledger stage. SynComplateAll is called here
            // only when all of them failed; otherwise SynComplate reports the end of the run after
            // the daily stage.
            if (complateLedgerList.Count == synDailyVOList.Count)
            {
                if (complateLedgerFailedList.Count == complateLedgerList.Count)
                {
                    view.SynComplateAll();
                }
                complateLedgerList = new List<LedgerID>();
                // The import event is published after the ledger stage whether or not it
                // succeeded. SynComplate publishes it again when the run ends.
                PelriBex.EventBus.EventBus.Current.Publish(new LedgerEvent(LedgerEventType.Import));
            }
        }
        /// <summary>
        /// 等待台账同步完成
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task WaitLedgerComplate()
        {
            // Same polling as WaitDailyComplate, ended by the ledger-stage OnComplate or OnFailed.
            await new TaskFactory().StartNew(() =>
            {
                while (!isLedgerComplate)
                {
                    System.Threading.Thread.Sleep(500);
                }
            });
        }
    }
}
