/*
 * Drives the local task list screen. It loads tasks and their ledgers, filters them by the view's
 * search text, and hands them to the view. It reloads when load, import or update task events
 * arrive, deletes the checked or selected tasks after confirmation, and opens the upload, detail
 * and report screens with the chosen task IDs. A controller is created only through BindView, and
 * event handling starts with Register and stops with Relase.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.Report;
using PelriBex.Navitir.Controller.VO.Task;
using PelriBex.Navitir.Controller.ViewModel.Task;
using PelriBex.EventBus;
using NORVAVAN.PdmIR.Application.Cloud;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelriBex.Navitir.Types;
namespace PelriBex.Navitir.Controller.Task
{
    /// <summary>
    /// 本地任务管理界面控制器
    /// </summary>
    public class TaskManageLocalController
    {
        private QueryLocalTaskService queryLocalTaskService = new QueryLocalTaskService();
        private DeleteLocalTaskService deleteLocalTaskService = new DeleteLocalTaskService();
        private QueryLocalLedgerService queryLocalLedgerService = new QueryLocalLedgerService();
        private ITaskManageLocalViewModel mView;

        /// <summary>
        /// Private, so BindView is the only way to get an instance with a view attached.
        /// </summary>
        private TaskManageLocalController()
        { }

        /// <summary>
        /// 注册事件监听
        /// </summary>
        public void Register()
        {
            // Until this is called, task events from other screens do not refresh the list.
            PelriBex.EventBus.EventBus.Current.Subscribe<TaskEvent>(TaskEventHandler);
        }
        /// <summary>
        /// 移除事件监听
        /// </summary>
        public void Relase()
        {
            // Passes the same handler method that Register subscribed.
            PelriBex.EventBus.EventBus.Current.Unsubscribe<TaskEvent>(TaskEventHandler);
        }
        /// <summary>
        /// 绑定界面
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        public static TaskManageLocalController BindView(ITaskManageLocalViewModel view)
        {
            // Each call makes a new controller, so each view has its own subscription, which
            // Register adds.
            TaskManageLocalController controller = new TaskManageLocalController();
            controller.mView = view;
            return controller;
        }
        /// <summary>
        /// 监听任务事件
        /// </summary>
        /// <param name="taskEvent"></param>
        private void TaskEventHandler(TaskEvent taskEvent)
        {
            // Delete events are ignored, because Delete and DeleteSelectedTask already call
            // LoadData directly before publishing them.
            if (TaskEventType.Load == taskEvent.EventType || TaskEventType.Import == taskEvent.EventType || TaskEventType.Update == taskEvent.EventType)
            {
                // LoadData runs on a separate task, so the view's TaskList setter is called from
                // that task's thread, not the publisher's.
                System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(LoadData);
                task.Start();
            }
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        public void LoadData()
        {
            var getLedgerListResult = queryLocalLedgerService.QueryLedger();
            var getTaskListResult = queryLocalTaskService.QueryTask();
            // If either query fails, the view keeps its current list unchanged.
            if (getLedgerListResult.IsSuccess == true && getTaskListResult.IsSuccess == true)
            {
                List<TaskVO> taskVOList = new List<TaskVO>();
                // If either result has no data, the view gets an empty list.
                if (getTaskListResult.Data != null && getLedgerListResult.Data != null)
                {
                    // Newest first, by creation time.
                    var taskList = getTaskListResult.Data.OrderByDescending(p => p.CreatedDate);
                    // rowIndex counts every task before filtering, so rows can skip numbers. For
                    // example, with tasks A, B and C where B is filtered out, A gets 0 and C gets
                    // 2.
                    int rowIndex = 0;
                    foreach (var task in taskList)
                    {
                        // The task's ledger is matched by exact, case-sensitive string equality of
                        // IDs.
                        var l = getLedgerListResult.Data.Find(a => string.Equals(a.ID, task.LedgerID));

                        TaskVO taskVO = new TaskVO();
                        taskVO.RowIndex = rowIndex++;
                        taskVO.ID = task.ID;
                        taskVO.Name = task.Name;
                        taskVO.CreateDate = task.CreatedDate.ToString("yyyy-MM-dd HH:mm:ss");
                        taskVO.LedgerName = task.LedgerName;
                        // A task whose ledger is no longer stored locally shows 0 points.
                        taskVO.InspectPointCount = l == null ? 0 : l.InspectionPointList.Count;
                        // Counts the task's recorded items, whatever their state.
                        taskVO.ComplatedCount = task.TaskItemList.Count;
                        taskVO.DefectCount = task.DefectCount;
                        // Filter reads mView.SearchText for every task.
                        if (Filter(taskVO))
                        {
                            taskVOList.Add(taskVO);
                        }
                    }
                }
                if (mView != null)
                {
                    mView.TaskList = taskVOList;
                }
            }
        }

        /// <summary>
        /// 过滤
        /// </summary>
        /// <param name="taskVO"></param>
        /// <returns></returns>
        private bool Filter(TaskVO taskVO)
        {
            // Surrounding spaces are trimmed, so a search of only spaces shows every task.
            string searchText = mView.SearchText.Trim();
            if (string.IsNullOrEmpty(searchText))
            {
                return true;
            }
            // string.Contains is ordinal and case-sensitive, and a match in either the task name
            // or the ledger name keeps the row.
            return taskVO.Name.Contains(searchText) || taskVO.LedgerName.Contains(searchText);
        }

        /// <summary>
        /// 显示任务上传界面
        /// </summary>
        public void Upload()
        {
            if (mView != null)
            {
                // When offline, the user must first accept the notice and then log in
                // successfully; declining either step cancels the upload.
                if (!CloudStatusService.IsOnline)
                {
                    if(!mView.ShowUnLoginNotify())
                    {
                        return;
                    }
                    if (!mView.ShowLoginForm())
                    {
                        return;
                    }
                }

                List<TaskVO> taskVOList = mView.CheckedTaskList;
                // With nothing checked, no form opens.
                if (taskVOList.Count > 0)
                {
                    List<TaskDTO> taskDTOList = new List<TaskDTO>();
                    foreach (var taskVO in taskVOList)
                    {
                        // Loads each task's full data. Tasks that fail to load are skipped without
                        // notice, so the form can open with fewer tasks than were checked, or
                        // none.
                        var getTaskResult = this.queryLocalTaskService.GetTask(new TaskID(taskVO.ID));
                        if (getTaskResult.IsSuccess)
                        {
                            taskDTOList.Add(getTaskResult.Data);
                        }
                    }
                    // The upload controller receives full task DTOs; Upload2 passes only IDs and
                    // names.
                    mView.ShowTaskUploadForm(new TaskUploadController(taskDTOList));
                }
            }
        }

        /// <summary>
        /// 显示任务上传界面
        /// </summary>
        public void Upload2()
        {
            // Uses the same login gate as Upload, but opens a different form.
            if (mView != null)
            {
                if (!CloudStatusService.IsOnline)
                {
                    if (!mView.ShowUnLoginNotify())
                    {
                        return;
                    }
                    if (!mView.ShowLoginForm())
                    {
                        return;
                    }
                }

                List<TaskVO> taskVOList = mView.CheckedTaskList;
                if (taskVOList.Count > 0)
                {
                    List<TaskInfoDTO> taskInfolList = new List<TaskInfoDTO>();
                    foreach (var taskVO in taskVOList)
                    {
                        var getTaskResult = this.queryLocalTaskService.GetTask(new TaskID(taskVO.ID));
                        if (getTaskResult.IsSuccess)
                        {
                            var task = getTaskResult.Data;
                            // Only the ID and name are carried over to the sync form.
                            taskInfolList.Add(new TaskInfoDTO() { ID = task.ID, Name = task.Name });
                        }
                    }
                    // The task info list keeps the order of the checked rows, minus tasks that
                    // failed to load.
                    mView.ShowSynTaskForm(new UploadTaskController(taskInfolList));
                }
            }
        }

        /// <summary>
        /// 删除任务
        /// </summary>
        public void Delete()
        {
            if (mView != null)
            {
                List<TaskVO> taskVOList = mView.CheckedTaskList;
                if (taskVOList != null && taskVOList.Count > 0)
                {
                    // A single confirmation covers all the checked tasks.
                    if (mView.ShowConfirmDialog(LanguageUtil.GetLanguageStr("ResAskDeleteSelectionTask")))
                    {
                        foreach (var taskVO in taskVOList)
                        {
                            this.DeleteTask(taskVO.ID);
                        }
                        // Reloads right away so the view reflects the deletions without waiting
                        // for an event.
                        this.LoadData();
                        // Tells other screens that tasks were removed; this controller's own
                        // handler ignores Delete.
                        PelriBex.EventBus.EventBus.Current.Publish(new TaskEvent(TaskEventType.Delete));
                    }
                }
            }
        }
        /// <summary>
        /// 删除选中的任务
        /// </summary>
        public void DeleteSelectedTask()
        {
            if (mView != null)
            {
                TaskVO taskVO = mView.SelectedTaskItem;
                if (taskVO != null)
                {
                    // The confirmation text has its {0} placeholder filled with the task name.
                    if (mView.ShowConfirmDialog(LanguageUtil.GetLanguageStr("ResAskDeleteSelectionTask").Replace("{0}", taskVO.Name)))
                    {
                        this.DeleteTask(taskVO.ID);
                        this.LoadData();
                        PelriBex.EventBus.EventBus.Current.Publish(new TaskEvent(TaskEventType.Delete));
                    }
                }
            }
        }

        /// <summary>
        /// 搜索
        /// </summary>
        public void Search()
        {
            // Searching is just a reload, because LoadData applies the current search text through
            // Filter.
            LoadData();
        }
        /// <summary>
        /// 删除任务
        /// </summary>
        /// <param name="taskId"></param>
        private void DeleteTask(string taskId)
        {
            // The delete result is not checked; the later LoadData shows what actually remains.
            this.deleteLocalTaskService.DeleteTask(new TaskID(taskId));
        }
        /// <summary>
        /// 创建任务明细控制器
        /// </summary>
        /// <returns></returns>
        public LocalTaskDetailController CreateTaskDetailController()
        {
            // Requires a selected row; SelectedTaskItem is dereferenced without a check.
            return new LocalTaskDetailController(mView.SelectedTaskItem.ID);
        }




        /// <summary>
        /// 返回报告管理器控制器
        /// </summary>
        /// <returns></returns>
        public ReportManagerBaseController CreateReportManagerController()
        {

            // Collects the IDs of the checked tasks in list order for the report controller.
            List<string> taskIdList = new List<string>();
            for (int i = 0; i < mView.CheckedTaskList.Count; i++)
            {
                taskIdList.Add(mView.CheckedTaskList[i].ID);
            }
            return new ReportManagerTaskController(taskIdList);
        }


    }
}
