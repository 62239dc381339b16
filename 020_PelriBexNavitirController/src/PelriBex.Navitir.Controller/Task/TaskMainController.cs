/*
 * Lists locally stored tasks for one ledger, filtered by the view's search text, and handles
 * upload, deletion and the opening of task detail and report screens. LoadData joins each task
 * with its ledger to show how many points the ledger has against how many items the task has
 * recorded. Delete actions remove tasks from the local store, reload the list and publish a Delete
 * TaskEvent so other listeners refresh. The view must be bound before LoadData, because filtering
 * reads its search text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.Report;
using PelriBex.Navitir.Controller.ViewModel.Task;
using PelriBex.Navitir.Controller.VO.Task;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Cloud;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Request;
using NORVAVAN.PdmIR.Application.Task.Service;

namespace PelriBex.Navitir.Controller.Task
{
    /// <summary>
    /// 作业主视图控制器.
    /// </summary>
    public class TaskMainController
    {
        private QueryLocalTaskService queryLocalTaskService = new QueryLocalTaskService();
        private DeleteLocalTaskService deleteLocalTaskService = new DeleteLocalTaskService();        
        private QueryLocalLedgerService queryLocalLedgerService = new QueryLocalLedgerService();

        /// <summary>
        /// 视图.
        /// </summary>
        private ITaskMainViewModel view;

        /// <summary>
        /// 台账ID.
        /// </summary>
        private LedgerID ledgerID;

        /// <summary>
        /// 构造函数.
        /// </summary>
        /// <param name="ledgerID">台账ID.</param>
        public TaskMainController(LedgerID ledgerID)
        {
            this.ledgerID = ledgerID;
        }

        /// <summary>
        /// 绑定视图.
        /// </summary>
        /// <param name="view">视图.</param>
        public void BindView(ITaskMainViewModel view)
        {
            this.view = view;
        }

        /// <summary>
        /// 加载数据.
        /// </summary>
        public void LoadData()
        {

            // All local ledgers are read once per load so each task can look up its ledger's point
            // count. Only whether the query returned data is checked, not its success flag.
            var ledgerResult = queryLocalLedgerService.QueryLedger();

            // The time window spans all possible dates, so every task of this ledger is returned.
            var result = queryLocalTaskService.QueryTask(ledgerID, new QueryTime(DateTime.MinValue, DateTime.MaxValue));
            if (result.IsSuccess)
            {
                List<TaskVO> taskDtoList = new List<TaskVO>();
                if (result.Data != null)
                {
                    // Newest tasks are listed first.
                    var taskList = result.Data.OrderByDescending(p => p.CreatedDate);
                    int index = 0;
                    foreach (var task in taskList)
                    {
                        var ledgerDTO = ledgerResult.Data == null ? null : ledgerResult.Data.Find(a => string.Equals(a.ID, task.LedgerID));
                        TaskVO vo = new TaskVO();
                        // RowIndex is taken before filtering, so it counts filtered-out tasks too:
                        // with three tasks and the middle one filtered out, the rows shown get 0
                        // and 2.
                        vo.RowIndex = index++;
                        vo.ID = task.ID;
                        vo.Name = task.Name;
                        vo.CreateDate = task.CreatedDate.ToString("yyyy-MM-dd HH:mm:ss");
                        vo.LedgerName = task.LedgerName;
                        // Point count is the ledger's full point count, or 0 when the ledger is
                        // not found. The completed count is the number of items the task holds.
                        // Example: a ledger with 10 points and a task with 4 items shows 4 of 10.
                        vo.InspectPointCount = ledgerDTO == null ? 0 : ledgerDTO.InspectionPointList.Count;
                        vo.ComplatedCount = task.TaskItemList.Count;
                        if (Filter(vo))
                        {
                            taskDtoList.Add(vo);
                        }
                    }
                }

                // On a failed task query the view's list is left untouched.
                if (view != null) view.TaskList = taskDtoList;
            }            
        }

        /// <summary>
        /// 过滤.
        /// </summary>
        /// <param name="taskVO">作业VO.</param>
        /// <returns>返回过滤结果.</returns>
        private bool Filter(TaskVO taskVO)
        {
            // Surrounding spaces are trimmed, and empty text shows every task. Otherwise a task
            // matches when its name or ledger name contains the text as a case-sensitive
            // substring.
            string searchText = view.SearchText.Trim();
            if (string.IsNullOrEmpty(searchText))
            {
                return true;
            }
            return taskVO.Name.Contains(searchText) || taskVO.LedgerName.Contains(searchText);
        }

        /// <summary>
        /// 上传.
        /// </summary>
        public void Upload()
        {
            if (view != null)
            {
                // When offline, the user is told first and then shown the login form; declining
                // either step ends the upload. The online state is not read again afterwards.
                if (!CloudStatusService.IsOnline)
                {
                    if (!view.ShowUnLoginNotify())
                        return;
                    if (!view.ShowLoginForm())
                        return;
                }
                
                // Each checked task is reloaded in full from the store. Tasks whose load fails are
                // left out of the upload form without notice.
                var taskVOs = view.CheckedTaskList;
                if (taskVOs.Count > 0)
                {
                    List<TaskDTO> taskDTOs = new List<TaskDTO>();
                    foreach (TaskVO taskVo in taskVOs)
                    {
                        var result = queryLocalTaskService.GetTask(new TaskID(taskVo.ID));
                        if (result.IsSuccess)
                        {
                            taskDTOs.Add(result.Data);
                        }
                    }

                    view.ShowTaskUploadForm(new TaskUploadController(taskDTOs));
                }
            }
        }       

        /// <summary>
        /// 删除.
        /// </summary>
        public void Delete()
        {
            if (view != null)
            {
                var taskVos = view.CheckedTaskList;
                // Results of the individual deletes are not checked. The list is reloaded, and one
                // Delete event is published after all of them.
                if (taskVos != null && taskVos.Count > 0)
                {
                    if (view.ShowConfirmDialog(LanguageUtil.GetLanguageStr("ResAskDeleteSelectionTask")))
                    {
                        foreach (TaskVO taskVo in taskVos)
                        {
                            DeleteTask(taskVo.ID);
                        }
                        LoadData();
                        PelriBex.EventBus.EventBus.Current.Publish(new TaskEvent(TaskEventType.Delete));
                    }
                }
            }
        }

        /// <summary>
        /// 删除选择的作业.
        /// </summary>
        public void DeleteSelectedTask()
        {
            if (view != null)
            {
                var taskVo = view.SelectedTaskItem;
                if (taskVo != null)
                {
                    // Uses the same prompt resource as Delete, with {0} replaced by the task's
                    // name.
                    if (view.ShowConfirmDialog(LanguageUtil.GetLanguageStr("ResAskDeleteSelectionTask").Replace("{0}", taskVo.Name)))
                    {
                        DeleteTask(taskVo.ID);
                        LoadData();
                        PelriBex.EventBus.EventBus.Current.Publish(new TaskEvent(TaskEventType.Delete));
                    }
                }
            }
        }

        /// <summary>
        /// 筛选.
        /// </summary>
        public void Search()
        {
            LoadData();
        }

        /// <summary>
        /// 删除作业.
        /// </summary>
        /// <param name="taskId">作业ID.</param>
        private void DeleteTask(string taskId)
        {
            // The service result is discarded.
            deleteLocalTaskService.DeleteTask(new TaskID(taskId)); 
        }

        /// <summary>
        /// 创建作业详情控制器.
        /// </summary>
        /// <returns>返回作业详情控制器.</returns>
        public LocalTaskDetailController CreateTaskDetailController()
        {
            // A selected task is required; the detail controller loads its own data later.
            string taskId = view.SelectedTaskItem.ID;
            LocalTaskDetailController detailController = new LocalTaskDetailController(taskId);
            return detailController;
        }
        

        /// <summary>
        /// 创建报告管理控制器.
        /// </summary>
        /// <returns>返回报告管理控制器.</returns>
        public ReportManagerBaseController CreateReportManagerController()
        {
            List<string> taskIds = new List<string>();
            // Collects the IDs of checked tasks in check-list order for the report controller.
            for (int i = 0; i < view.CheckedTaskList.Count; i++)
            {
                taskIds.Add(view.CheckedTaskList[i].ID);
            }

            return new ReportManagerTaskController(taskIds);
        }
    }
}
