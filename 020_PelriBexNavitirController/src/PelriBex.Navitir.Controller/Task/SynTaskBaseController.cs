/*
 * Tracks the progress of syncing tasks and their ledgers between local storage and the cloud and
 * relays it to a bound view. The constructor turns the chosen tasks into view rows, and subclasses
 * run the sync with this object as the listener. Ledger callbacks store point lists that
 * SynLedgerHaveSuccess reads to decide whether a task step runs, while task callbacks mark tasks
 * finished. Both update counters under one lock, and once finished tasks plus failed ledgers cover
 * every row, the view hears that all syncing is done.
 */
using PelriBex.Navitir.Types;
using System;
using PelriBex.Navitir.Controller.VO.Task;
using NORVAVAN.PdmIR.Application.Task.DTO;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelriBex.Navitir.Controller.Task
{
    using ViewModel.Device;

    using Event;
    using System.Linq;

    public abstract class SynTaskBaseController : ISynLedgerListener, ISynTaskListener 
    {
        /// <summary>
        /// This lock is static, so one lock is shared by every instance of this class and its
        /// subclasses.
        /// </summary>
        private static object obj = new object();

        /// <summary>
        /// Holds one entry per ledger that completed or failed in the current run;
        /// SynLedgerComplate compares its count with the row count.
        /// </summary>
        private List<LedgerID> complateLedgerList = new List<LedgerID>();//完成模板列表
        /// <summary>
        /// Each failed ledger stands for a task that will not be synced, so SynComplate adds these
        /// to the finished tasks.
        /// </summary>
        private List<LedgerID> complateLedgerFailedList = new List<LedgerID>();//完成失败模板列表
        private List<TaskID> complateList = new List<TaskID>();//完成点任务列表

        protected ISynTaskViewModel view;
        protected List<SynTaskVO> synTaskVOList;
        /// <summary>
        /// Ledger callbacks carry only a ledger ID, so the view rows are addressed by this task ID
        /// instead.
        /// </summary>
        protected TaskID synchronizingTaskID;//正在同步任务ID
        private List<PointID> templateSuccessList;//模板成功点ID列表
        private List<PointID> templateFailedList;//模板失败点ID列表
        private List<PointID> pointIDList;//模板点总ID列表
        private List<InspectDataID> inspectDataIDList;//任务数据项总ID列表
        /// <summary>
        /// Set by the task callbacks, polled by WaitTaskComplate, and reset by OnBegin for each
        /// task.
        /// </summary>
        private bool isTaskComplate = false;//任务同步是否完成
        private bool isLedgerComplate = false;//模板同步是否完成

        /// <summary>
        /// Keeps only each task's ID and name. The number of rows is the total that all completion
        /// counts are compared against.
        /// </summary>
        public SynTaskBaseController(List<TaskInfoDTO> taskInfoDTOs)
        {
            this.synTaskVOList = new List<SynTaskVO>();
            taskInfoDTOs.ForEach(task =>
            {
                this.synTaskVOList.Add(new SynTaskVO() { ID = task.ID, Name = task.Name });
            });
        }

        public abstract void Load();

        public abstract void Syn();

        #region ISynTaskListener
        public void BindView(ISynTaskViewModel view)
        {
            this.view = view;
        }

        public void OnBegin(TaskID taskID)
        {
            // Clears the previous task's item list so that a task which never announces its items
            // is taken as finished on completion.
            this.inspectDataIDList = null;
            this.isTaskComplate = false;
            this.view.Begin(taskID);
        }

        public void OnTaskBegin(TaskID taskID, List<InspectDataID> inspectDataIDList)
        {
            this.inspectDataIDList = inspectDataIDList;
            this.view.TaskBegin(taskID, inspectDataIDList);
        }

        public void OnTaskProcess(TaskID taskID, int totalCount, int value)
        {
            this.view.Process(taskID, value, totalCount);
        }

        public void OnComplate(TaskID taskID, List<InspectDataID> successList, List<InspectDataID> failedList)
        {
            lock (obj)
            {
                // The task counts as finished when the reported items add up to the announced
                // total; for example 9 successes and 1 failure out of 10 sets the flag. With 9 and
                // 0 it stays false and WaitTaskComplate keeps waiting.
                if (this.inspectDataIDList == null || this.inspectDataIDList.Count == successList.Count + failedList.Count)
                {
                    this.isTaskComplate = true;//任务完成
                }
                complateList.Add(taskID);
                this.view.Complate(taskID, successList, failedList);

                this.SynComplate();
            }
        }

        public void OnFailed(TaskID taskID, string message)
        {
            lock (obj)
            {
                // A failure also marks the task finished and counts it, so waiting ends and
                // overall completion can still be reached.
                this.isTaskComplate = true;
                complateList.Add(taskID);
                this.view.Failed(taskID, message);

                this.SynComplate();
            }
        }

        public void OnTaskItemBegin(TaskID taskID, InspectDataID inspectDataID)
        {

        }
        public void OnTaskItemFailed(TaskID taskID, InspectDataID inspectDataID, string message)
        {

        }
        public void OnTaskItemSuccess(TaskID taskID, InspectDataID inspectDataID)
        {

        }
        public void OnTaskComplate(TaskID taskID)
        {

        }

        private void SynComplate()
        {
            // Example: with four rows, three finished tasks and one failed ledger gives 3 + 1 = 4.
            // The view then reports completion, update events for tasks and ledgers are published,
            // and both lists restart empty.
            if (complateList.Count + complateLedgerFailedList.Count == synTaskVOList.Count)
            {
                complateList = new List<TaskID>();
                complateLedgerFailedList = new List<LedgerID>();
                this.view.SynComplateAll();
                PelriBex.EventBus.EventBus.Current.Publish(new TaskEvent(TaskEventType.Update));
                PelriBex.EventBus.EventBus.Current.Publish(new LedgerEvent(LedgerEventType.Update));
            }
        }

        /// <summary>
        /// Checks the flag every 500 ms inside a task started by a new TaskFactory, and finishes
        /// only after a task callback sets the flag.
        /// </summary>
        public async System.Threading.Tasks.Task WaitTaskComplate()
        {
            await new TaskFactory().StartNew(() =>
            {
                while (!this.isTaskComplate)//等待任务完成
                {
                    System.Threading.Thread.Sleep(500);
                }
            });
        }
        #endregion

        #region ISynLedgerListener
        public void SetSynTask(TaskID synchronizingTaskID)
        {
            this.synchronizingTaskID = synchronizingTaskID;
        }

        /// <summary>
        /// Returns true only when both point lists are set and either some point succeeded or the
        /// ledger had no points. For example, 2 successes and 4 failures gives true, 0 and 0 gives
        /// true, 0 and 2 gives false, and lists cleared by a ledger failure give false.
        /// </summary>
        public bool SynLedgerHaveSuccess()
        {
            if (this.templateSuccessList != null && this.templateFailedList != null && (this.templateSuccessList.Count > 0 || (this.templateSuccessList.Count == 0 && this.templateFailedList.Count == 0)))
            {
                return true;
            }
            return false;
        }

        public void OnBegin(LedgerID ledgerID)
        {
            this.pointIDList = null;
            this.isLedgerComplate = false;
            this.view.LedgerBegin(this.synchronizingTaskID);
        }

        public void OnTemplateBegin(LedgerID ledgerID, List<PointID> pointIDList)
        {
            this.pointIDList = pointIDList;
            this.view.TemplateBegin(this.synchronizingTaskID, pointIDList);
        }

        public void OnTemplateProcess(LedgerID ledgerID, int totalCount, int value)
        {
            view.LedgerProcess(this.synchronizingTaskID, value, totalCount);
        }

        public void OnComplate(LedgerID ledgerID, List<PointID> successList, List<PointID> failedList)
        {
            lock (obj)
            {
                // Uses the same completeness rule as for tasks, applied to the announced point
                // list.
                if (this.pointIDList == null || this.pointIDList.Count == successList.Count + failedList.Count)
                {
                    this.isLedgerComplate = true;//模板完成
                }
                this.templateSuccessList = successList;
                this.templateFailedList = failedList;
                complateLedgerList.Add(ledgerID);
                // A ledger with no successful point is counted as failed, because its task step is
                // skipped.
                if (!this.SynLedgerHaveSuccess())
                {
                    complateLedgerFailedList.Add(ledgerID);
                }
                this.view.LedgerComplate(this.synchronizingTaskID, successList, failedList);
                this.SynLedgerComplate();
            }
        }

        public void OnFailed(LedgerID ledgerID, string message)
        {
            lock (obj)
            {
                // Clearing both point lists makes SynLedgerHaveSuccess return false, so the task
                // is skipped; the failure is shown on the task's row.
                this.isLedgerComplate = true;
                this.templateSuccessList = null;
                this.templateFailedList = null;
                complateLedgerList.Add(ledgerID);
                complateLedgerFailedList.Add(ledgerID);
                this.view.Failed(this.synchronizingTaskID, message);

                this.SynLedgerComplate();
            }
        }

        public void OnPointTemplateBegin(LedgerID ledgerID, PointID pointID)
        {

        }
        public void OnPointTemplateSuccess(LedgerID ledgerID, PointID pointID)
        {

        }
        public void OnPointTemplateFailed(LedgerID ledgerID, PointID pointID, string message)
        {

        }
        public void OnTemplateComplate(LedgerID ledgerID)
        {

        }

        private void SynLedgerComplate()
        {
            // Runs once every row's ledger has reported. If every ledger failed, the view is told
            // directly that syncing is done, without the update events. Otherwise SynComplate
            // decides. In both cases the ledger list is reset and an import event is published.
            if (complateLedgerList.Count == synTaskVOList.Count)
            {
                if (complateLedgerFailedList.Count == complateLedgerList.Count)//如果失败同步模板数量与模板数量一致
                {
                    complateLedgerFailedList = new List<LedgerID>();
                    this.view.SynComplateAll();
                }
                else
                {
                    this.SynComplate();
                }
                complateLedgerList = new List<LedgerID>();
                PelriBex.EventBus.EventBus.Current.Publish(new LedgerEvent(LedgerEventType.Import));
            }
        }

        /// <summary>
        /// Works like WaitTaskComplate but waits for the ledger flag, checking every 500 ms.
        /// </summary>
        public async System.Threading.Tasks.Task WaitLedgerComplate()
        {
            await new TaskFactory().StartNew(() =>
            {
                while (!this.isLedgerComplate)//等待模板完成
                {
                    System.Threading.Thread.Sleep(500);
                }
            });
        }
        #endregion
    }
}
