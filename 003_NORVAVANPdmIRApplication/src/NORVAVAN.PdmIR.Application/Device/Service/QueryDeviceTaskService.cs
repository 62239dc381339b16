/*
 * Reads a device's inspection tasks and turns them into DTOs that pair each task with its ledger
 * (inspection plan). Both repositories are resolved once in the constructor and shared by every
 * query. Each method loads task data first, then looks up the ledger named by the task's LedgerID
 * for the same device, and passes both to TaskAssembler. A failed task query fails the call with
 * its message. In the list queries, a task whose ledger cannot be loaded is left out rather than
 * failing the whole call.
 */
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using PelriBex.Navitir.Types;
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Assembler;
using NORVAVAN.PdmIR.Application.Task.Request;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Task.Entity;

namespace NORVAVAN.PdmIR.Application.Device.Service
{
    /// <summary>
    /// 设备端巡检任务查询服务
    /// </summary>
    public class QueryDeviceTaskService
    {

        /// <summary>
        /// Source of task data and task items for a device.
        /// </summary>
        private readonly IDeviceTaskRepository taskRepository;
        /// <summary>
        /// Resolves the ledger that each task belongs to.
        /// </summary>
        private readonly IDeviceLedgerRepository ledgerRepository;

        /// <summary>
        /// 构造函数
        /// </summary>
        public QueryDeviceTaskService()
        {
            // Resolution happens in the constructor, so both repositories must be registered with
            // IoCHelper before this service is created.
            this.taskRepository = IoCHelper.GetInstance<IDeviceTaskRepository>();
            this.ledgerRepository = IoCHelper.GetInstance<IDeviceLedgerRepository>();
        }
        /// <summary>
        /// 获取设备巡检任务列表
        /// </summary>
        /// <param name="deviceID">设备ID</param>
        /// <returns>巡检任务列表</returns>
        public AppServiceResult<List<TaskDTO>> QueryTask(DeviceID deviceID)
        {
            var taskDTOList = new List<TaskDTO>();
            // Loads every task of the device with no filtering.
            Result<List<TaskData>> result = taskRepository.QueryList(deviceID);
            if (result.IsSuccess)
            {
                foreach (var item in result.Data)
                {
                    // One ledger lookup is made per task, so tasks that share a ledger cause
                    // repeated lookups.
                    var ledgerResult = ledgerRepository.GetLedger(new LedgerID(item.LedgerID), deviceID);
                    // A null or failed ledger result drops only this task. For example, 5 tasks
                    // with 1 missing ledger give 4 DTOs and still a successful result.
                    if (ledgerResult != null && ledgerResult.IsSuccess)
                    {
                        taskDTOList.Add(TaskAssembler.ToTaskDTO(item, ledgerResult.Data));
                    }
                }
                return AppServiceResult<List<TaskDTO>>.Successed(taskDTOList);
            }
            // Only a failed task query fails the whole call.
            return AppServiceResult<List<TaskDTO>>.Failed(result.Message);
        }
        /// <summary>
        ///获取巡检任务
        /// </summary>
        /// <param name="query">查询描述</param>
        /// <param name="deviceID">设备ID</param>
        /// <returns>巡检任务</returns>
        public AppServiceResult<TaskDTO> GetTask(TaskID query, DeviceID deviceID)
        {
            // Both the task and its ledger must load. If either fails, the result carries the
            // localized ResGetError text, not the repository's message.
            var taskResult = taskRepository.GetTask(query, deviceID);
            if (taskResult != null && taskResult.IsSuccess)
            {
                var ledgerResult = ledgerRepository.GetLedger(new LedgerID(taskResult.Data.LedgerID), deviceID);
                if (ledgerResult.IsSuccess)
                {
                    return AppServiceResult<TaskDTO>.Successed(TaskAssembler.ToTaskDTO(taskResult.Data, ledgerResult.Data));
                }
            }
            return AppServiceResult<TaskDTO>.Failed(LanguageUtil.GetLanguageStr("ResGetError"));
        }

        /// <summary>
        /// 查询所有历史任务
        /// </summary>
        /// <param name="ledgerId">计划ID</param>
        /// <param name="queryTime">时间范围</param>
        /// <param name="deviceID">设备ID</param>
        /// <returns>所有历史任务</returns>
        public AppServiceResult<List<TaskDTO>> QueryTask(LedgerID ledgerId, QueryTime queryTime, DeviceID deviceID)
        {
            var taskDTOList = new List<TaskDTO>();
            // All tasks of the device are loaded here and then narrowed in memory.
            Result<List<TaskData>> taskResult = taskRepository.QueryList(deviceID);
            if (taskResult.IsSuccess)
            {
                var taskList = taskResult.Data;
                if (ledgerId != null)
                {
                    // A null ledgerId means no plan filter. Otherwise a task's LedgerID must equal
                    // the given ID exactly (ordinal, case-sensitive).
                    taskList = taskList.FindAll(t => string.Equals(t.LedgerID, ledgerId.ID));
                }
                if (queryTime != null)
                {
                    // Both bounds are inclusive. With a range of 08:00 to 17:00, tasks created at
                    // exactly 08:00 or 17:00 are kept.
                    taskList = taskList.FindAll(delegate (TaskData t) { return t.CreatedDate >= queryTime.StartDateTime && t.CreatedDate <= queryTime.EndDateTime; });
                }
                foreach (var item in taskList)
                {
                    var ledgerResult = ledgerRepository.GetLedger(new LedgerID(item.LedgerID), deviceID);
                    // Tasks whose ledger fails to load are skipped, and the call still succeeds.
                    if (ledgerResult.IsSuccess)
                    {
                        taskDTOList.Add(TaskAssembler.ToTaskDTO(item, ledgerResult.Data));
                    }
                }
                return AppServiceResult<List<TaskDTO>>.Successed(taskDTOList);
            }
            return AppServiceResult<List<TaskDTO>>.Failed(taskResult.Message);
        }
        /// <summary>
        /// 获取巡检任务项
        /// </summary>
        /// <param name="taskItemID">巡检任务项ID</param>
        /// <param name="deviceID">巡检任务所属设备ID</param>
        /// <returns>巡检任务项</returns>
        public AppServiceResult<TaskItemDTO> GetTaskItem(TaskItemID taskItemID, DeviceID deviceID)
        {
            // The task item ID carries its parent task ID, so the whole task is loaded first and
            // the item is then looked up in its TaskItemDataList.
            Result<TaskData> taskResult = taskRepository.GetTask(new TaskID(taskItemID.TaskID), deviceID);
            if (taskResult.IsSuccess)
            {
                var task = taskResult.Data;
                // Items are matched by exact string comparison of ItemID against each item's ID.
                var taskItemData = task.TaskItemDataList.Find(p => string.Equals(taskItemID.ItemID, p.ID));
                // The repository receives the item together with its parent task to produce the
                // returned item data.
                Result<TaskItemData> itemResult = taskRepository.GetTaskItem(taskItemData, task, deviceID);
                if (itemResult.IsSuccess)
                {
                    return AppServiceResult<TaskItemDTO>.Successed(TaskAssembler.ToTaskItemDTO(itemResult.Data));
                }
                return AppServiceResult<TaskItemDTO>.Failed(itemResult.Message);
            }
            return AppServiceResult<TaskItemDTO>.Failed(taskResult.Message);
        }
        /// <summary>
        /// 获取巡检计划下的任务
        /// </summary>
        /// <param name="ledgerId">巡检计划ID</param>
        /// <param name="queryTime">巡检计划时间范围</param>
        /// <param name="deviceID">设备Id</param>
        /// <returns>巡检任务列表</returns>
        public AppServiceResult<LedgerTaskDTO> QueryLedgerTask(LedgerID ledgerId, QueryTime queryTime, DeviceID deviceID)
        {
            // Here the repository itself receives the plan and the time range.
            Result<List<TaskData>> taskResult = taskRepository.QueryList(ledgerId, queryTime, deviceID);
            if (!taskResult.IsSuccess)
            {
                return AppServiceResult<LedgerTaskDTO>.Failed(taskResult.Message);
            }
            var taskList = taskResult.Data;
            if (queryTime != null)
            {
                // The time range is applied again in memory, inclusive at both ends, so only tasks
                // created inside it remain whatever the repository returned.
                taskList = taskList.FindAll(delegate (TaskData t) { return t.CreatedDate >= queryTime.StartDateTime && t.CreatedDate <= queryTime.EndDateTime; });
            }
            // The plan is loaded after the tasks. Its failure fails the whole call, since the
            // returned DTO is built around this single ledger.
            Result<Domain.Ledger.Entity.Ledger> ledgerResult = ledgerRepository.GetLedger(ledgerId, deviceID);
            if (!ledgerResult.IsSuccess)
            {
                return AppServiceResult<LedgerTaskDTO>.Failed(ledgerResult.Message);
            }
            var ledger = ledgerResult.Data;
            return AppServiceResult<LedgerTaskDTO>.Successed(TaskAssembler.ToLedgerTaskDTO(taskList, ledger));
        }
    }
}
