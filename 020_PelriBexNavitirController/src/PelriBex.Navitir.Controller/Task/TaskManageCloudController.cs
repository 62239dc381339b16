/*
 * Shows tasks stored in the cloud and lets the user refresh, delete or pick tasks to download.
 * Instances come only from the static BindView, which attaches the view. Register subscribes to
 * TaskEvents so that any task change triggers a background reload. LoadData caches the raw cloud
 * list in taskList, and the download actions map the checked rows back to that cache by ID, so a
 * successful load must precede them. Relase and UnBindView both remove the same subscription.
 */
using System.Collections.Generic;
using System.Linq;
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.ViewModel.Task;
using PelriBex.Navitir.Controller.VO.Task;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Service;
using System;
using NORVAVAN.PdmIR.Application.Cloud;
using NORVAVAN.PdmIR.Application.Utils;

namespace PelriBex.Navitir.Controller.Task
{
    /// <summary>
    /// 作业管理（云端）视图控制器.
    /// </summary>
    public class TaskManageCloudController
    {
        /// <summary>
        /// 视图.
        /// </summary>
        private ITaskManageCloudViewModel mView;

        /// <summary>
        /// 作业列表.
        /// </summary>
        private List<TaskInfoDTO> taskList;

        /// <summary>
        /// 绑定视图.
        /// </summary>
        /// <param name="view">视图.</param>
        /// <returns>返回作业管理（云端）视图控制器.</returns>
        public static TaskManageCloudController BindView(ITaskManageCloudViewModel view)
        {
            // The private constructor leaves this factory as the only way to create the
            // controller, so the view is set from the start.
            return new TaskManageCloudController()
            {
                mView = view,
            };
        }        

        /// <summary>
        /// 构造函数.
        /// </summary>
        private TaskManageCloudController()
        {
        }

        /// <summary>
        /// 监听作业事件.
        /// </summary>
        public void Register()
        {
            // Pair with Relase or UnBindView; until then, every TaskEvent of any type reloads the
            // cloud list.
            PelriBex.EventBus.EventBus.Current.Subscribe<TaskEvent>(TaskEventHandler);
        }

        /// <summary>
        /// 释放监听.
        /// </summary>
        public void Relase()
        {
            PelriBex.EventBus.EventBus.Current.Unsubscribe<TaskEvent>(TaskEventHandler);
        }

        /// <summary>
        /// 作业事件处理程序.
        /// </summary>
        /// <param name="taskEvent">The 作业事件.</param>
        private void TaskEventHandler(TaskEvent taskEvent)
        {
            // The reload runs as a started Task, so the cloud query and view updates happen off
            // the publisher's thread and the handler returns at once.
            System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(LoadData);
            task.Start();
        }

        /// <summary>
        /// 加载数据.
        /// </summary>
        public void LoadData()
        {
            List<TaskVO> voList = new List<TaskVO>();
            // A new query service is created on each load.
            var result = new QueryCloudTaskService().QueryTask();
            if (result.IsSuccess)
            {
                // The cached list is replaced only on success. After a failure the view gets an
                // empty list while taskList keeps the earlier data.
                taskList = result.Data;
                int index = 0;
                foreach (TaskInfoDTO dto in taskList.OrderByDescending(p => p.CreatedDate))
                {
                    TaskVO vo = new TaskVO();
                    // RowIndex counts from 0 in newest-first order and also advances for
                    // filtered-out tasks.
                    vo.RowIndex = index++;
                    vo.ID = dto.ID;
                    vo.Name = dto.Name;
                    vo.CreateDate = dto.CreatedDate.ToString("yyyy-MM-dd HH:mm:ss");
                    vo.LedgerName = dto.LedgerName;
                    // Counts come straight from the cloud record rather than being computed here.
                    vo.InspectPointCount = dto.InspectPointCount;
                    vo.ComplatedCount = dto.ComplatedCount;
                    vo.DefectCount = dto.DefectCount;
                    if (Filter(vo))
                    {
                        voList.Add(vo);
                    }
                }
            }

            if (mView != null)
            {
                mView.TaskList = voList;
                // The login state is refreshed on every load, whether or not the query succeeded.
                mView.LoginState = CloudStatusService.IsOnline;
            }
        }

        /// <summary>
        /// 删除选择的项目.
        /// </summary>
        public void DeleteSelectedTask()
        {
            if (mView != null)
            {
                // Assumes a selected task; its name fills {0} in the prompt.
                var selectedTask = mView.SelectedTaskItem;
                if (mView.ShowConfirmDialog(LanguageUtil.GetLanguageStr("ResAskDeleteSelectionTask").Replace("{0}",
                    selectedTask.Name)))
                {
                    DeleteCloudTaskService service = new DeleteCloudTaskService();
                    var result = service.Delete(new TaskID(selectedTask.ID));
                    if (result.IsSuccess)
                    {
                        // Reloads only on success. On failure the service message is shown and the
                        // list is left as it was.
                        LoadData();
                    }
                    else
                    {
                        mView.ShowErrorMessage(result.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 加载与云端进行同步.
        /// </summary>
        public void Download()
        {
            // Connectivity is checked before anything else; without it only a notice is shown.
            if (NetUtil.CheckConnection())
            {
                if (mView != null)
                {
                    List<TaskInfoDTO> downloadTaskList = new List<TaskInfoDTO>();
                    foreach (TaskVO taskVO in mView.CheckedTaskList)
                    {
                        // Rows are matched to the cached DTOs by ID, and rows with no cached match
                        // are skipped, so the form may get fewer tasks than were checked.
                        TaskInfoDTO dto = taskList.Find(t => string.Equals(t.ID, taskVO.ID));
                        if (dto != null)
                        {
                            downloadTaskList.Add(dto);
                        }
                    }

                    mView.ShowDownloadForm(new TaskDownloadController(downloadTaskList));
                }
            }
            else
            {
                if (mView != null)
                {
                    mView.ShowNotifyMessage(LanguageUtil.GetLanguageStr("ResNetworkUnavailable"));
                }
            }
        }

        /// <summary>
        /// 加载与云端进行同步.
        /// </summary>
        public void Download2()
        {
            // Same as Download, except the selected DTOs go to a sync form with a different
            // controller type.
            if (NetUtil.CheckConnection())
            {
                if (mView != null)
                {
                    List<TaskInfoDTO> taskDtoList = new List<TaskInfoDTO>();
                    foreach (var selectedTask in mView.CheckedTaskList)
                    {
                        var task = taskList.Find(t => string.Equals(t.ID, selectedTask.ID));
                        if (task != null)
                        {
                            taskDtoList.Add(task);
                        }
                    }

                    mView.ShowSynTaskForm(new DownloadTaskController(taskDtoList));
                }
            }
            else
            {
                if (mView != null)
                {
                    mView.ShowNotifyMessage(LanguageUtil.GetLanguageStr("ResNetworkUnavailable"));
                }
            }
        }

        /// <summary>
        /// 刷新.
        /// </summary>
        public void Refresh()
        {
            // Unlike Search, a refresh checks connectivity first.
            if (NetUtil.CheckConnection())
            {
                LoadData();
            }
            else
            {
                if (mView != null)
                {
                    mView.ShowNotifyMessage(LanguageUtil.GetLanguageStr("ResNetworkUnavailable"));
                }
            }
        }

        /// <summary>
        /// 删除.
        /// </summary>
        public void Delete()
        {
            if (mView != null)
            {
                if (mView.ShowConfirmDialog(LanguageUtil.GetLanguageStr("ResAskDeleteSelectionCloudTask")))
                {
                    // One service instance deletes each checked task. Individual results are
                    // ignored, and the list reloads once at the end.
                    var deleteService = new DeleteCloudTaskService();
                    List<TaskVO> tasks = mView.CheckedTaskList;
                    foreach (var task in tasks)
                    {
                        deleteService.Delete(new TaskID(task.ID)); 
                    }
                    LoadData();
                }
            }
        }
        #region 筛选

        /// <summary>
        /// 过滤.
        /// </summary>
        /// <param name="taskVO">任务视图.</param>
        /// <returns>返回过滤结果.</returns>
        private bool Filter(TaskVO taskVO)
        {
            // Empty text after trimming keeps all tasks. Otherwise the name or ledger name must
            // contain the text, matched case-sensitively.
            string searchText = mView.SearchText.Trim();
            if (string.IsNullOrEmpty(searchText))
            {
                return true;
            }
            return taskVO.Name.Contains(searchText) || taskVO.LedgerName.Contains(searchText);
        }
        #endregion

        #region 筛选

        /// <summary>
        /// 查询.
        /// </summary>
        public void Search()
        {
            // Reloads from the cloud without a connectivity check; filtering happens inside
            // LoadData.
            LoadData();
        }
        #endregion

        /// <summary>
        /// 解除绑定视图.
        /// </summary>
        public void UnBindView()
        {
            // Removes the same subscription as Relase; the view reference itself is kept.
            PelriBex.EventBus.EventBus.Current.Unsubscribe<TaskEvent>(TaskEventHandler);
        }

        /// <summary>
        /// 创建云端作业详情控制器.
        /// </summary>
        /// <returns>返回云端作业详情控制器.</returns>
        public CloudTaskDetailController CreateCloudTaskDetailController()
        {
            // Requires a selected task; only its ID is passed on.
            return new CloudTaskDetailController(mView.SelectedTaskItem.ID);
        }
    }
}
