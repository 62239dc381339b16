/*
 * Read-only cloud queries: the list of published tasks, a single task, and the data of one task
 * item, each converted to DTOs by TaskAssembler. Every public method first checks
 * CloudStatusService.IsOnline. When offline, it fails with the localized not-logged-in message
 * without touching the repositories. Repository failures are passed on with their own message.
 */
using System.Collections.Generic;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Cloud;
using NORVAVAN.PdmIR.Application.Task.Assembler;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Request;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using PelriBex.LanguageUtils;

namespace NORVAVAN.PdmIR.Application.Task.Service
{
    public class QueryCloudTaskService
    {
        private readonly ICloudTaskRepository cloudTaskRepository;

        private readonly ICloudLedgerRepository cloudLedgerRepository;

        public QueryCloudTaskService()
        {
            cloudTaskRepository = IoCHelper.GetInstance<ICloudTaskRepository>();

            cloudLedgerRepository = IoCHelper.GetInstance<ICloudLedgerRepository>();
        }

        /// <summary>
        /// 查询已发布的任务
        /// </summary>
        /// <returns>返回已发布任务的集合</returns>
        public AppServiceResult<List<TaskInfoDTO>> QueryTask()
        {
            if (!CloudStatusService.IsOnline)
            {
                return AppServiceResult<List<TaskInfoDTO>>.Failed(LanguageUtil.GetLanguageStr("ResCloudAccountNoLogin"));
            }

            List<TaskInfoDTO> taskInfoList = new List<TaskInfoDTO>();

            // A failed query returns no partial list. On success every task info is converted, so
            // an empty cloud list gives a successful empty list.
            Result<List<TaskInfo>> result = cloudTaskRepository.QueryList();

            if (result.IsSuccess)
            {
                foreach (var taskInfo in result.Data)
                {
                    taskInfoList.Add(TaskAssembler.ToTaskInfoDTO(taskInfo));
                }

                return AppServiceResult<List<TaskInfoDTO>>.Successed(taskInfoList);
            }
            else
            {
                return AppServiceResult<List<TaskInfoDTO>>.Failed(result.Message);
            }
        }

        public AppServiceResult<TaskDTO> GetTask(TaskID taskId)
        {
            if (!CloudStatusService.IsOnline)
            {
                return AppServiceResult<TaskDTO>.Failed(LanguageUtil.GetLanguageStr("ResCloudAccountNoLogin"));
            }

             var result=this.cloudTaskRepository.GetTask(new TaskID(taskId.ID));

             // A successful lookup with no data is still reported as a failure, carrying the
             // repository's message.
             if (result.IsSuccess && result.Data != null)
            {
                var task = TaskAssembler.ToTaskDTO(result.Data);

                return AppServiceResult<TaskDTO>.Successed(task);
            }
            else
            {
                return AppServiceResult<TaskDTO>.Failed(result.Message);
            }
        }

        /// <summary>
        /// 获取设备数据
        /// </summary>
        /// <param name="taskItemID">任务设备项设备ID</param>
        /// <returns>返回设备数据</returns>
        public AppServiceResult<TaskItemDTO> GetTaskItemData(TaskItemID taskItemID)
        {
            if (!CloudStatusService.IsOnline)
            {
                return AppServiceResult<TaskItemDTO>.Failed(LanguageUtil.GetLanguageStr("ResCloudAccountNoLogin"));
            }

            var taskResult = this.cloudTaskRepository.GetTask(new TaskID(taskItemID.TaskID));

            TaskData task = taskResult.Data;

            // Failure and null data are both checked before Data is used to look up the item.
            if (!taskResult.IsSuccess || task == null)
            {
                return AppServiceResult<TaskItemDTO>.Failed(taskResult.Message);
            }

            // Item IDs are compared with string.Equals, so the match is exact and case-sensitive.
            var taskItem = task.TaskItemDataList.Find(t => string.Equals(t.ID, taskItemID.ItemID));

            if (taskItem == null)
            {
                return AppServiceResult<TaskItemDTO>.Failed(LanguageUtil.GetLanguageStr("ResTaskInspectPointNoExist"));
            }
             
            // The item data is fetched first. The ledger is read afterwards only to supply the
            // point and device display names.
            var result = this.cloudTaskRepository.GetTaskItemData(task, taskItem);

            if (result.IsSuccess)
            {
                //查询名称
                var ledgerResult = this.cloudLedgerRepository.GetLedger(new LedgerID(task.LedgerID));

                if (ledgerResult.IsSuccess)
                {
                    // A point matches when its own ID equals the item's PointID or when its
                    // RelationIDList contains that ID. The first match in list order wins, and its
                    // DeviceID then selects the device.
                    Domain.Ledger.Entity.InspectionPoint point = ledgerResult.Data.InspectionPointList.Find(p => string.Equals(p.ID, taskItem.PointID) || p.RelationIDList.Contains(taskItem.PointID));

                    Domain.Ledger.Entity.Device dev = ledgerResult.Data.DeviceList.Find(d => string.Equals(d.ID, point.DeviceID));

                    TaskItemDTO taskItemDTO = TaskAssembler.ToTaskItemDTO(result.Data);

                    // Example: Phase "A" and Part "Top" give "A-Top", while an empty or null Phase
                    // gives just "Top".
                    taskItemDTO.PointName = string.IsNullOrEmpty(point.Phase) ? point.Part : point.Phase + "-" + point.Part;

                    taskItemDTO.DeviceName = dev.Name;

                    return AppServiceResult<TaskItemDTO>.Successed(taskItemDTO);

                }
                else
                {
                    return AppServiceResult<TaskItemDTO>.Failed(ledgerResult.Message);
                }
            }
            else
            {
                return AppServiceResult<TaskItemDTO>.Failed(result.Message);
            }
        }
    }
}
