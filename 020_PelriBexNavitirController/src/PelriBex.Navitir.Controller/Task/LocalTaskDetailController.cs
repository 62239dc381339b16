/*
 * Drives an editable detail view for one locally stored task. LoadData fetches the task and its
 * ledger, trims the ledger down to the points the task has items for, and shows it as a
 * location/device tree. LoadPointList then fills the point grid for the selected tree node,
 * keeping only points with a task item and copying that item's ID and defect types onto each row.
 * taskDTO and ledgerDTO are shared by every later call, so LoadData must succeed first. While a
 * view is bound, TaskEvent updates, including those this controller publishes itself, reload the
 * point list on a thread-pool thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.Utils;
using PelriBex.Navitir.Controller.ViewModel.Task;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Request;
using NORVAVAN.PdmIR.Application.Task.Service;
using LedgerTestPointVO = PelriBex.Navitir.Controller.VO.Ledger.LedgerTestPointVO;

namespace PelriBex.Navitir.Controller.Task
{
    /// <summary>
    /// 本地作业详情控制器.
    /// </summary>
    public class LocalTaskDetailController : TaskDetailController
    {
        /// <summary>
        /// Service instances are created with the controller and reused across calls.
        /// </summary>
        private QueryLocalTaskService LocalTaskService = new QueryLocalTaskService();
        private QueryLocalLedgerService queryLocalLedgerService = new QueryLocalLedgerService();
        private DeleteLocalTaskService deleteLocalTaskService = new DeleteLocalTaskService();

        /// <summary>
        /// 作业ID.
        /// </summary>
        private string taskId;

        /// <summary>
        /// 作业信息.
        /// </summary>
        private TaskDTO taskDTO;

        /// <summary>
        /// 台账.
        /// </summary>
        private LedgerDTO ledgerDTO;

        /// <summary>
        /// 测试点列表.
        /// </summary>
        private List<LedgerTestPointVO> testPointList = new List<LedgerTestPointVO>();

        /// <summary>
        /// 构造函数.
        /// </summary>
        /// <param name="taskId">作业ID.</param>
        public LocalTaskDetailController(string taskId)
        {
            // Only the ID is stored here; nothing is loaded until LoadData runs.
            this.taskId = taskId;
        }

        /// <summary>
        /// 绑定视图.
        /// </summary>
        /// <param name="view">视图.</param>
        public override void BindView(ITaskDetailViewModel view)
        {
            base.BindView(view);
            // The subscription lasts until UnBindView removes the same handler, so the two calls
            // must be paired to stop the reloads each TaskEvent triggers.
            PelriBex.EventBus.EventBus.Current.Subscribe<TaskEvent>(TaskEventHandler);
        }

        /// <summary>
        /// 解绑.
        /// </summary>
        public override void UnBindView()
        {
            base.UnBindView();
            PelriBex.EventBus.EventBus.Current.Unsubscribe<TaskEvent>(TaskEventHandler);
        }

        /// <summary>
        /// 检查数据.
        /// </summary>
        /// <returns>返回检查数据结果.</returns>
        public override bool CheckData()
        {
            // No validation is done for local tasks; any state is accepted.
            return true;
        }

        /// <summary>
        /// 创建测试点详情控制器.
        /// </summary>
        /// <returns>返回测试点详情控制器.</returns>
        public override DataItemDetailController CreateDataItemDetailController()
        {
            // Needs a selected point and a loaded taskDTO. The item is matched by point ID, and
            // Find yields null when the task has no item for that point; that null is passed on
            // unchanged.
            LedgerTestPointVO selectTestPoint = view.SelectedTestPoint;
            TaskItemDTO taskItemDTO = taskDTO.TaskItemList.Find(di => string.Equals(di.PointId, selectTestPoint.TestPointID));
            return new LocalTaskDataItemDetailController(taskDTO, taskItemDTO, ledgerDTO);
        }

        /// <summary>
        /// 加载数据.
        /// </summary>
        public override void LoadData()
        {
            // The view is put into edit mode with a save label and without the function bar before
            // any data is read, so these settings hold even if the queries below fail.
            view.OKButtonText = LanguageUtil.GetLanguageStr("ResSave");
            view.ReadOnly = false;
            view.FunctionBarVisible = false;

            // On a failed task or ledger query nothing else is set, leaving taskDTO, ledgerDTO and
            // the tree as they were (null on a first load), and no message is shown.
            var taskResult = LocalTaskService.GetTask(new TaskID(taskId));
            if (taskResult.IsSuccess)
            {
                taskDTO = taskResult.Data;
                var ledgerResult = queryLocalLedgerService.GetLedger(new LedgerID(taskDTO.LedgerID));
                if (ledgerResult.IsSuccess)
                {
                    // taskDTO must be assigned before this call because GetLedgerDTO filters the
                    // ledger by its task items.
                    ledgerDTO = GetLedgerDTO(ledgerResult.Data);
                    view.LedgerTreeData = GetLedgerTreeVO();
                    view.TaskName = taskDTO?.Name;
                }
            }
        }

        /// <summary>
        /// 加载测试点列表.
        /// </summary>
        public override void LoadPointList()
        {
            // With no selected tree node, the view receives this cleared, empty list.
            testPointList.Clear();
            TreeNodeTag treeNodeTag = view.SelectedTreeNodeTag;
            if (treeNodeTag != null)
            {
                // The search result replaces the list, narrowed by the selected node and the
                // view's search text.
                testPointList = LedgerHelper.SearchLedgerTestPoint(ledgerDTO,
                    treeNodeTag, view.SearchText);
                // Walking backwards lets rows be removed without skipping any: removing index i
                // only shifts items after i, which have already been visited.
                for (int i = testPointList.Count - 1; i >= 0; i--)
                {
                    LedgerTestPointVO vo = testPointList[i];
                    TaskItemDTO taskItemDTO = taskDTO.TaskItemList.Find(di => string.Equals(di.PointId, vo.TestPointID));
                    if (taskItemDTO != null)
                    {
                        // DataId is what DeleteSelectedItem later uses to find the task item
                        // behind a row.
                        vo.DataId = taskItemDTO.ID;
                        vo.SystemDefect = taskItemDTO.SystemDefectType;
                        vo.UserDefect = taskItemDTO.UserDefectType;
                    }
                    else
                    {
                        // Ledger points without a task item are dropped, so the grid shows only
                        // points this task covers.
                        testPointList.Remove(vo);
                    }
                }
            }

            view.TestPointList = testPointList;
        }

        /// <summary>
        /// 保存.
        /// </summary>
        public override void Save()
        {
            // Saving downloads the task by its ID through the download service rather than writing
            // the view's state.
            DownloadTaskService downloadService = new DownloadTaskService();
            var result = downloadService.Download(new TaskID(taskId));
            if (result.IsSuccess)
            {
                view.OnSucceed(LanguageUtil.GetLanguageStr("ResDownloadComplete"));
                // Both events go out only on success. While a view is bound, this controller's own
                // TaskEventHandler is subscribed to the TaskEvent, so the point list reloads as
                // well.
                PelriBex.EventBus.EventBus.Current.Publish(new TaskEvent(TaskEventType.Update));
                PelriBex.EventBus.EventBus.Current.Publish(new LedgerEvent(LedgerEventType.Update));
            }
            else
            {
                view.ShowMessage(result.Message);
            }
        }

        /// <summary>
        /// 获取台账树.
        /// </summary>
        /// <returns>返回台账树.</returns>
        private LedgerTreeVO GetLedgerTreeVO()
        {
            // Builds a two-level tree: one bay node per location at level 1 and, under it, a
            // level-2 device node for every device whose LocationID matches. Nodes get an empty
            // ID. Because ledgerDTO comes from GetLedgerDTO, only locations and devices with task
            // points appear.
            LedgerTreeVO ledgerTree = new LedgerTreeVO(ledgerDTO.ID,ledgerDTO.Name);
            foreach (var loc in ledgerDTO.LocationList)
            {
                LedgerTreeItemVO bayTreeItem = new LedgerTreeItemVO("", 1, loc.Name, LedgerTreeItemType.Bay, ledgerTree);
                ledgerTree.Items.Add(bayTreeItem);
                // Every device is scanned once for each location, so the cost grows with locations
                // times devices.
                foreach (var device in ledgerDTO.DeviceList)
                {
                    if (device.LocationID == loc.ID)
                    {
                        LedgerTreeItemVO devTreeItem = new LedgerTreeItemVO("", 2, device.Name,
                            LedgerTreeItemType.Device, ledgerTree);
                        bayTreeItem.Items.Add(devTreeItem);
                    }
                }
            }

            return ledgerTree;
        }

        /// <summary>
        /// 把台账转换为选择了的台账.
        /// </summary>
        /// <param name="ledger">台账.</param>
        /// <returns>返回转换的台账.</returns>
        private LedgerDTO GetLedgerDTO(LedgerDTO ledger)
        {
            // The copy keeps the source ledger's ID, name and dates but receives only the points,
            // devices and locations the task touches.
            LedgerDTO ledgerTemp = new LedgerDTO {ID = ledger.ID, Name = ledger.Name, CreateDate = ledger.CreateDate, ModifiedDate = ledger.ModifiedDate};

            // Points come first because devices and locations are kept by checking the already
            // filtered points. Example: with points P1 (device D1, location L1) and P2 (D2, L1),
            // and task items only for P1, the copy keeps P1, D1 and L1 and drops P2 and D2.
            ledger.InspectionPointList.ForEach(pointDTO =>
            {
                if (taskDTO.TaskItemList.Exists(a => string.Equals(pointDTO.ID, a.PointId)))
                {
                    ledgerTemp.InspectionPointList.Add(pointDTO);
                }
            });

            ledger.DeviceList.ForEach(deviceDTO =>
            {
                if (ledgerTemp.InspectionPointList.Exists(point => string.Equals(point.DeviceID, deviceDTO.ID)))
                {
                    ledgerTemp.DeviceList.Add(deviceDTO);
                }
            });

            ledger.LocationList.ForEach(locationDTO =>
            {
                if (ledgerTemp.InspectionPointList.Exists(point => string.Equals(point.LocationID, locationDTO.ID)))
                {
                    ledgerTemp.LocationList.Add(locationDTO);
                }
            });

            return ledgerTemp;
        }

        /// <summary>
        /// 删除选择的项目.
        /// </summary>
        public override void DeleteSelectedItem()
        {
            // Does nothing without a bound view, a selected row, or a yes answer. The prompt's {0}
            // is replaced with the point name.
            if (view != null)
            {
                LedgerTestPointVO selectedItem = view.SelectedTestPoint;
                if (selectedItem != null)
                {
                    if (view.AskYesORNo(LanguageUtil.GetLanguageStr("ResAskDeleteInspectTask").Replace("{0}", selectedItem.GetPointName())))
                    {
                        // The task item is found by the row's DataId, which LoadPointList set.
                        TaskItemDTO taskItemDTO = taskDTO.TaskItemList.Find(item => string.Equals(item.ID, selectedItem.DataId));
                        var result = deleteLocalTaskService.DeleteTaskItem(new TaskItemID(taskDTO.ID, taskItemDTO.ID));
                        if (result.IsSuccess)
                        {
                            // The local copy changes only after the store delete succeeds, so the
                            // rebuilt list no longer shows the point. The published event also
                            // reaches this controller's own subscription, which reloads the list
                            // again on a pool thread.
                            taskDTO.TaskItemList.Remove(taskItemDTO);
                            LoadPointList();
                            PelriBex.EventBus.EventBus.Current.Publish(new TaskEvent(TaskEventType.Update));
                        }
                    }
                }
            }
        }

        private void TaskEventHandler(TaskEvent taskEvent)
        {
            // Queuing on the thread pool means LoadPointList and its view updates run off the
            // publisher's thread. Events other than Update are ignored.
            ThreadPool.QueueUserWorkItem(s =>
            {
                if (taskEvent.EventType == TaskEventType.Update)
                {
                    LoadPointList();
                }
            });
        }
    }
}
