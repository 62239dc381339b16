/*
 * Serves device-facing POST endpoints under web/device/task that read tasks, task items and item
 * attachments for a device given by serial number. Each action checks its request IDs, then reads
 * through QueryDeviceTaskService. The task-based actions then load the ledger named by the task
 * through QueryDeviceLedgerService, and the detail and item converters use that ledger to show
 * names. When a task query fails, the service's own message is passed through. A missing ledger,
 * item or attachment returns a fixed ApiCode. The task detail filters items by ledger location and
 * device names, and the attachment data endpoint finds an attachment by the Base64 form of its
 * file name.
 */
using PelriBex.Navitir.Types;
using PelriBex.Navitir.WebApp.Device.Task.ViewModel;
using PelriBex.Navitir.WebApp.Result;
using PelriBex.Navitir.WebApp.Task.Converter;
using PelriBex.Navitir.WebApp.Task.ViewModel;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Request;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using System.Web.Http;

namespace PelriBex.Navitir.WebApp.Device.Task
{
    /// <summary>
    /// 设备获取任务接口
    /// </summary>
    [RoutePrefix("web/device/task")]
    public class QueryDeviceTaskController : ApiController
    {
        /// <summary>
        /// 获取台账下指定时间范围内的任务列表
        /// </summary>
        /// <param name="queryDate"></param>
        /// <returns></returns>
        [Route("query")]
        [HttpPost]
        public ApiResult<LedgerTaskViewInfoModel> QueryLedgerTask(QueryDeviceTaskDateModel queryDate)
        {
            ApiResult<LedgerTaskViewInfoModel> apiResult = new ApiResult<LedgerTaskViewInfoModel>();
            // LedgerID and SerialNumber are required, and the dates are optional, parsed the same
            // way as the other date-range endpoints.
            if (queryDate == null || string.IsNullOrEmpty(queryDate.LedgerID) || string.IsNullOrEmpty(queryDate.SerialNumber))
            {
                apiResult.IsFailed(ApiCode.Request_Parm_Error);
                return apiResult;
            }
            DateTime startDate = DateTime.MinValue;
            DateTime endDate = DateTime.MaxValue;
            if (!string.IsNullOrEmpty(queryDate.StartDate))
            {
                if (!DateTime.TryParse(queryDate.StartDate, out startDate))
                {
                    apiResult.IsFailed(ApiCode.DateFormat_Error);
                    return apiResult;
                }
            }
            if (!string.IsNullOrEmpty(queryDate.EndDate))
            {
                if (!DateTime.TryParse(queryDate.EndDate, out endDate))
                {
                    apiResult.IsFailed(ApiCode.DateFormat_Error);
                    return apiResult;
                }
                // A date-only end value becomes the following midnight, so all of the given end
                // day is inside the range.
                endDate = endDate.AddDays(1);
            }
            var result = new QueryDeviceTaskService().QueryLedgerTask
                    (
                    new LedgerID(queryDate.LedgerID),
                    new QueryTime(startDate, endDate),
                    new DeviceID(queryDate.SerialNumber));
            if (!result.IsSuccess)
            {
                // The service's failure message is passed to the caller as it is, not turned into
                // an ApiCode.
                apiResult.IsFailed(result.Message);
                return apiResult;
            }
            LedgerTaskDTO dTO = result.Data;
            apiResult.IsSuccess(TaskConvert.ToLedgerTaskViewInfoModel(dTO));
            return apiResult;
        }
        /// <summary>
        /// 获取任务详情
        /// </summary>
        /// <param name="queryDeviceTaskInfoModel"></param>
        /// <returns></returns>
        [Route("detail")]
        [HttpPost]
        public ApiResult<TaskInfoModel> QueryTask(QueryDeviceTaskInfoModel queryDeviceTaskInfoModel)
        {
            ApiResult<TaskInfoModel> apiResult = new ApiResult<TaskInfoModel>();
            // ID holds the task ID, which is bound from the JSON field taskID.
            if (queryDeviceTaskInfoModel == null || string.IsNullOrEmpty(queryDeviceTaskInfoModel.ID) || string.IsNullOrEmpty(queryDeviceTaskInfoModel.SerialNumber))
            {
                apiResult.IsFailed(ApiCode.Request_Parm_Error);
                return apiResult;
            }
            var result = new QueryDeviceTaskService().GetTask(new TaskID(queryDeviceTaskInfoModel.ID), new DeviceID(queryDeviceTaskInfoModel.SerialNumber));
            if (!result.IsSuccess)
            {
                apiResult.IsFailed(result.Message);
                return apiResult;
            }
            TaskDTO taskDTO = result.Data;
            //读取对应台账，用于转换展现信息
            var ledgerResult = new QueryDeviceLedgerService().GetLedger(new LedgerID(taskDTO.LedgerID), new DeviceID(queryDeviceTaskInfoModel.SerialNumber));
            if (!ledgerResult.IsSuccess || ledgerResult.Data == null)
            {
                apiResult.IsFailed(ApiCode.Ledger_Site_NotExist);
                return apiResult;
            }
            LedgerDTO ledgerDTO = ledgerResult.Data;
            List<string> list = new List<string>();
            //任务详情搜索
            if (!string.IsNullOrEmpty(queryDeviceTaskInfoModel.Location))
            {
                LocationDTO locationDTO = ledgerDTO.LocationList.Find(a => string.Equals(a.Name, queryDeviceTaskInfoModel.Location));
                if (locationDTO != null)
                {
                    if (!string.IsNullOrEmpty(queryDeviceTaskInfoModel.Device))
                    {
                        // The device has to match by name and also sit in the chosen location,
                        // which keeps same-named devices in other locations apart.
                        DeviceDTO dTO = ledgerDTO.DeviceList.Find(a => string.Equals(a.Name, queryDeviceTaskInfoModel.Device) && string.Equals(a.LocationID, locationDTO.ID));
                        if (dTO != null)
                        {
                            ledgerDTO.InspectionPointList.FindAll(a => string.Equals(a.DeviceID, dTO.ID)).ForEach(a =>
                            {
                                list.Add(a.ID);
                            });
                        }
                    }
                    //地点+测点进行搜索
                    else
                    {
                        ledgerDTO.InspectionPointList.FindAll(a => string.Equals(a.LocationID, locationDTO.ID)).ForEach(a =>
                        {
                            list.Add(a.ID);
                        });
                    }
                }
            }
            //全部测点
            else
            {
                ledgerDTO.InspectionPointList.ForEach(a =>
                {
                    list.Add(a.ID);
                });
            }
            List<TaskItemDTO> taskItems = new List<TaskItemDTO>();
            // Distinct stops a point ID from adding its items twice. Items are collected in the
            // ledger's point order, not the task's item order. Items whose PointId matches no
            // selected point are dropped.
            list.Distinct().ToList().ForEach(a =>
            {
                List<TaskItemDTO> list2 = taskDTO.TaskItemList.FindAll(b => string.Equals(b.PointId, a));
                if (list2 != null)
                {
                    taskItems.AddRange(list2);
                }
            });
            // The converter gets the filtered items apart from the task's own item list, together
            // with the ledger for name lookup.
            apiResult.IsSuccess(TaskConvert.ToTaskInfoModel(taskDTO, taskItems, ledgerDTO));
            return apiResult;
        }
        /// <summary>
        /// 获取任务条目详情
        /// </summary>
        /// <param name="taskItemIDModel"></param>
        /// <returns></returns>
        [Route("item/detail")]
        [HttpPost]
        public ApiResult<TaskItemModel> QueryTaskItem(DeviceTaskItemIDModel taskItemIDModel)
        {
            ApiResult<TaskItemModel> apiResult = new ApiResult<TaskItemModel>();
            // Only TaskID and TaskItemID are required here; SerialNumber is passed to the services
            // exactly as received.
            if (taskItemIDModel == null || string.IsNullOrEmpty(taskItemIDModel.TaskID) || string.IsNullOrEmpty(taskItemIDModel.TaskItemID))
            {
                apiResult.IsFailed(ApiCode.Request_Parm_Error);
                return apiResult;
            }
            // The task is loaded first only to find its ledger. The item itself is fetched below
            // with a separate service call.
            var taskResult = new QueryDeviceTaskService().GetTask(new TaskID(taskItemIDModel.TaskID), new DeviceID(taskItemIDModel.SerialNumber));
            if (!taskResult.IsSuccess)
            {
                apiResult.IsFailed(taskResult.Message);
                return apiResult;
            }
            TaskDTO taskDTO = taskResult.Data;
            //读取对应台账，用于转换展现信息
            var ledgerResult = new QueryDeviceLedgerService().GetLedger(new LedgerID(taskDTO.LedgerID), new DeviceID(taskItemIDModel.SerialNumber));
            if (!ledgerResult.IsSuccess || ledgerResult.Data == null)
            {
                apiResult.IsFailed(ApiCode.Ledger_Site_NotExist);
                return apiResult;
            }
            LedgerDTO ledgerDTO = ledgerResult.Data;
            var result = new QueryDeviceTaskService().GetTaskItem(new TaskItemID(taskItemIDModel.TaskID, taskItemIDModel.TaskItemID), new DeviceID(taskItemIDModel.SerialNumber));//任务条目查询条件传任务方案ID及任务条目ID(ID_TaskID)
            if (!result.IsSuccess)
            {
                // An item lookup that fails returns Task_Item_NotFind, not the service message.
                apiResult.IsFailed(ApiCode.Task_Item_NotFind);
                return apiResult;
            }
            TaskItemDTO taskItem = result.Data;
            // The ledger is passed so the item can be shown with ledger names.
            apiResult.IsSuccess(TaskConvert.ToTaskItemInfoModel(taskItem, ledgerDTO));
            return apiResult;
        }
        /// <summary>
        /// 获取任务条目的媒体文件列表
        /// </summary>
        /// <param name="taskItemIDModel"></param>
        /// <returns></returns>
        [Route("item/attachement/list")]
        [HttpPost]
        public ApiResult<TaskItemAttachModels> QueryTaskItemAttachementList(DeviceTaskItemIDModel taskItemIDModel)
        {
            ApiResult<TaskItemAttachModels> apiResult = new ApiResult<TaskItemAttachModels>();
            if (taskItemIDModel == null || string.IsNullOrEmpty(taskItemIDModel.TaskID) || string.IsNullOrEmpty(taskItemIDModel.TaskItemID))
            {
                apiResult.IsFailed(ApiCode.Request_Parm_Error);
                return apiResult;
            }
            var taskResult = new QueryDeviceTaskService().GetTask(new TaskID(taskItemIDModel.TaskID), new DeviceID(taskItemIDModel.SerialNumber));
            if (!taskResult.IsSuccess)
            {
                apiResult.IsFailed(taskResult.Message);
                return apiResult;
            }
            TaskDTO taskDTO = taskResult.Data;
            //读取对应台账，用于转换展现信息
            var ledgerResult = new QueryDeviceLedgerService().GetLedger(new LedgerID(taskDTO.LedgerID), new DeviceID(taskItemIDModel.SerialNumber));
            // Here the ledger only has to exist; a missing ledger still fails the request, but the
            // ledger is not passed to the converter.
            if (!ledgerResult.IsSuccess || ledgerResult.Data == null)
            {
                apiResult.IsFailed(ApiCode.Ledger_Site_NotExist);
                return apiResult;
            }
            // The item is found by ID in the list of the task already loaded, not through
            // GetTaskItem. A Find with no match returns null, which is reported as
            // Task_Item_NotFind.
            TaskItemDTO taskItemDTO = taskDTO.TaskItemList.Find(a => string.Equals(a.ID, taskItemIDModel.TaskItemID));
            if (taskItemDTO == null)
            {
                apiResult.IsFailed(ApiCode.Task_Item_NotFind);
                return apiResult;
            }
            apiResult.IsSuccess(TaskConvert.ToTaskItemAttachmentModel(taskItemDTO));
            return apiResult;
        }
        /// <summary>
        /// 获取TIR数据条目详细信息
        /// </summary>
        /// <param name="taskItemIDModel"></param>
        /// <returns></returns>
        [Route("item/attachement/data")]
        [HttpPost]
        public ApiResult<TaskItemAttachInfoModel> AnalysisAttachement(DeviceTaskItemAttachmentIDModel taskItemIDModel)
        {
            ApiResult<TaskItemAttachInfoModel> apiResult = new ApiResult<TaskItemAttachInfoModel>();
            if (taskItemIDModel == null || string.IsNullOrEmpty(taskItemIDModel.TaskID) || string.IsNullOrEmpty(taskItemIDModel.TaskItemID))
            {
                apiResult.IsFailed(ApiCode.Request_Parm_Error);
                return apiResult;
            }
            var taskResult = new QueryDeviceTaskService().GetTask(new TaskID(taskItemIDModel.TaskID), new DeviceID(taskItemIDModel.SerialNumber));
            if (!taskResult.IsSuccess)
            {
                apiResult.IsFailed(taskResult.Message);
                return apiResult;
            }
            TaskDTO taskDTO = taskResult.Data;
            //读取对应台账，用于转换展现信息
            var ledgerResult = new QueryDeviceLedgerService().GetLedger(new LedgerID(taskDTO.LedgerID), new DeviceID(taskItemIDModel.SerialNumber));
            if (!ledgerResult.IsSuccess || ledgerResult.Data == null)
            {
                apiResult.IsFailed(ApiCode.Ledger_Site_NotExist);
                return apiResult;
            }
            TaskItemDTO taskItemDTO = taskDTO.TaskItemList.Find(a => string.Equals(a.ID, taskItemIDModel.TaskItemID));
            if (taskItemDTO == null)
            {
                apiResult.IsFailed(ApiCode.Task_Item_NotFind);
                return apiResult;
            }
            //附件的ID为附件文件名称的Base64
            AttachmentDTO attachmentDTO = taskItemDTO.AttachmentList?.Find(a => string.Equals(PelriBex.XCloud.Infrastructure.Utils.FileUtil.StringToBase64String(System.IO.Path.GetFileName(a.IRPath)), taskItemIDModel.AttachementID));
            if (attachmentDTO == null)
            {
                apiResult.IsFailed(ApiCode.Task_Attachment_NotFind);
                return apiResult;
            }
            // Only the matched attachment is converted; the ledger and task are not passed on.
            apiResult.IsSuccess(TaskConvert.ToTaskItemAttachInfoModel(attachmentDTO));
            return apiResult;
        }
    }
}
