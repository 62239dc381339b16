/*
 * Serves POST endpoints under web/task that look up a ledger's tasks, one task, one task item and
 * its attachments, and map the results into view models. Each action checks the required request
 * fields, fetches the task data through a new QueryLocalTaskService, and for the per-task actions
 * also loads the task's ledger through QueryLocalLedgerService. The DTOs are then handed to
 * TaskConvert. Each failure is written into the returned ApiResult with IsFailed, and the action
 * returns at the first failed step. The actions keep no shared state between calls.
 */
using PelriBex.Navitir.Types;
using PelriBex.Navitir.WebApp.Result;
using PelriBex.Navitir.WebApp.Task.Converter;
using PelriBex.Navitir.WebApp.Task.ViewModel;
using PelriBex.XCloud.Infrastructure.Utils;

using Newtonsoft.Json;

using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Service;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Http;

namespace PelriBex.Navitir.WebApp.Task
{

    /// <summary>
    /// Task Query
    /// </summary>
    [ApiAuth]
    [RoutePrefix("web/task")]
    public class QueryTaskController : ApiController
    {
        /// <summary>
        /// Task Query
        /// </summary>
        /// <returns></returns>
        [Route("query")]
        [HttpPost]
        public ApiResult<LedgerTaskViewInfoModel> QueryLedgerTask(QueryTaskDateModel queryDate)
        {
            ApiResult<LedgerTaskViewInfoModel> apiResult = new ApiResult<LedgerTaskViewInfoModel>();

            // LedgerID is the only required field; both dates are optional and an absent one
            // leaves that side of the range open.
            if (queryDate == null || string.IsNullOrEmpty(queryDate.LedgerID))
            {
                apiResult.IsFailed(ApiCode.Request_Parm_Error);

                return apiResult;
            }

            // These defaults give an unbounded range, so omitting both dates queries every task of
            // the ledger.
            DateTime startTime = DateTime.MinValue;
            DateTime endTime = DateTime.MaxValue;

            // The emptiness test must come first: TryParse is only reached for a non-empty
            // StartDate, and a failed parse is reported as DateFormat_Error.
            if (!string.IsNullOrEmpty(queryDate.StartDate) && !DateTime.TryParse(queryDate.StartDate, out startTime))
            {
                apiResult.IsFailed(ApiCode.DateFormat_Error);

                return apiResult;
            }

            // EndDate is checked for emptiness before parsing because TryParse would set endTime
            // to DateTime.MinValue on failure, replacing the MaxValue default and closing the
            // range.
            if (!string.IsNullOrEmpty(queryDate.EndDate))
            {
                if (!DateTime.TryParse(queryDate.EndDate, out endTime))
                {
                    apiResult.IsFailed(ApiCode.DateFormat_Error);

                    return apiResult;
                }

                // The end bound is pushed one day later so a date-only EndDate covers its whole
                // day: day D parses to midnight of D and becomes midnight of D+1. A time part is
                // shifted too, so 10:00 on D becomes 10:00 on D+1.
                endTime = endTime.AddDays(1.0);
            }

            QueryLocalTaskService queryTaskService = new QueryLocalTaskService();
            PelriBex.Navitir.Types.LedgerID ledgerId = new PelriBex.Navitir.Types.LedgerID(queryDate.LedgerID);
            PelriBex.Navitir.Types.QueryTime queryTime = new PelriBex.Navitir.Types.QueryTime(startTime, endTime);
            AppServiceResult<LedgerTaskDTO> result = queryTaskService.QueryLedgerTask(ledgerId, queryTime);

            // The service's own message is passed through instead of an ApiCode.
            if (!result .IsSuccess)
            {
                apiResult.IsFailed(result.Message);

                return apiResult;
            }

            var ledgerTaskDto = result.Data;

            apiResult.IsSuccess(TaskConvert.ToLedgerTaskViewInfoModel(ledgerTaskDto));

            return apiResult;
        }

        /// <summary>
        /// Query Task
        /// </summary>
        /// <returns></returns>
        [Route("detail")]
        [HttpPost]
        public ApiResult<TaskInfoModel> QueryTask(TaskIDInfoModel taskIDInfoModel)
        {
            ApiResult<TaskInfoModel> apiResult = new ApiResult<TaskInfoModel>();

            // Only the task ID is required; Location and Device are optional name filters that
            // narrow which task items come back.
            if (taskIDInfoModel == null || string.IsNullOrEmpty(taskIDInfoModel.ID))
            {
                apiResult.IsFailed(ApiCode.Request_Parm_Error);

                return apiResult;
            }

            QueryLocalTaskService queryTaskService = new QueryLocalTaskService();
            PelriBex.Navitir.Types.TaskID taskId = new PelriBex.Navitir.Types.TaskID(taskIDInfoModel.ID);
            AppServiceResult<TaskDTO> result = queryTaskService.GetTask(taskId);

            if (!result.IsSuccess)
            {
                apiResult.IsFailed(result.Message);

                return apiResult;
            }

            var taskDto = result.Data;
            // The ledger is loaded from the LedgerID stored on the task, not from the request. A
            // failed call and a null result both produce Ledger_Site_NotExist.
            QueryLocalLedgerService queryLocalLedger = new QueryLocalLedgerService();
            PelriBex.Navitir.Types.LedgerID ledgerId = new PelriBex.Navitir.Types.LedgerID(taskDto.LedgerID);
            AppServiceResult<LedgerDTO> ledgerResult = queryLocalLedger.GetLedger(ledgerId);

            if (!ledgerResult.IsSuccess || ledgerResult.Data == null)
            {
                apiResult.IsFailed(ApiCode.Ledger_Site_NotExist);

                return apiResult;
            }

            LedgerDTO ledgerDto = ledgerResult.Data;
            // Collects the inspection point IDs whose task items will be returned; the filters
            // below decide which points go in.
            List<string> pointIdList = new List<string>();

            // Filter cases: no Location takes every point in the ledger; a matched Location plus a
            // matched Device takes that device's points; a matched Location alone takes that
            // location's points. An unmatched Location or Device leaves the list empty, and the
            // call still succeeds with no items.
            if (!string.IsNullOrEmpty(taskIDInfoModel.Location))
            {
                // Names are compared with string.Equals, which is ordinal and case-sensitive. If
                // several locations share a name, Find takes the first.
                var location = ledgerDto.LocationList.Find(a => string.Equals(a.Name, taskIDInfoModel.Location));

                if (location != null)
                {
                    if (!string.IsNullOrEmpty(taskIDInfoModel.Device))
                    {
                        // The device must match by name and also belong to the chosen location, so
                        // a same-named device at another location is not picked.
                        var device = ledgerDto.DeviceList.Find(a =>
                             string.Equals(a.Name, taskIDInfoModel.Device) && string.Equals(a.LocationID, location.ID));

                        if (device != null)
                        {
                            ledgerDto.InspectionPointList.FindAll(a => string.Equals(a.DeviceID, device.ID))
                                .ForEach(a =>
                                {
                                    pointIdList.Add(a.ID);
                                });
                        }
                    }
                    else
                    {
                        ledgerDto.InspectionPointList.FindAll(a => string.Equals(a.LocationID, location.ID))
                                .ForEach(a =>
                                {
                                    pointIdList.Add(a.ID);
                                });
                    }
                }
            }
            else
            {
                // Device is ignored when Location is empty.
                ledgerDto.InspectionPointList.ForEach(a =>
                {
                    pointIdList.Add(a.ID);
                });
            }

            List<TaskItemDTO> taskItemList = new List<TaskItemDTO>();

            // Distinct keeps a point ID listed twice from adding its items twice. Items come out
            // grouped in point-list order, not in the task's order, and task items whose PointId
            // is not in the list are dropped.
            pointIdList.Distinct().ToList().ForEach(a =>
            {
                List<TaskItemDTO> taskItemDtoTemp = taskDto.TaskItemList.FindAll(b => string.Equals(b.PointId, a));

                if (taskItemDtoTemp != null)
                {
                    taskItemList.AddRange(taskItemDtoTemp);
                }
            });

            // The filtered item list is passed separately from taskDto, and the ledger is passed
            // so the converter can work from its data.
            apiResult.IsSuccess(TaskConvert.ToTaskInfoModel(taskDto, taskItemList, ledgerDto));

            return apiResult;
        }

        /// <summary>
        /// Query Task Item
        /// </summary>
        /// <param name="taskItemIDModel"></param>
        /// <returns></returns>
        [Route("item/detail")]
        [HttpPost]
        public ApiResult<TaskItemModel> QueryTaskItem(TaskItemIDModel taskItemIDModel)
        {
            ApiResult<TaskItemModel> apiResult = new ApiResult<TaskItemModel>();

            // Both the task ID and the task item ID are required.
            if (taskItemIDModel == null
                || string.IsNullOrEmpty(taskItemIDModel.TaskID)
                || string.IsNullOrEmpty(taskItemIDModel.TaskItemID))
            {
                apiResult.IsFailed(ApiCode.Request_Parm_Error);

                return apiResult;
            }

            QueryLocalTaskService queryTaskService = new QueryLocalTaskService();
            PelriBex.Navitir.Types.TaskID taskId = new PelriBex.Navitir.Types.TaskID(taskItemIDModel.TaskID);
            AppServiceResult<TaskDTO> result = queryTaskService.GetTask(taskId);

            if (!result.IsSuccess)
            {
                apiResult.IsFailed(result.Message);

                return apiResult;
            }

            var taskDto = result.Data;
            QueryLocalLedgerService queryLocalLedger = new QueryLocalLedgerService();
            PelriBex.Navitir.Types.LedgerID ledgerId = new PelriBex.Navitir.Types.LedgerID(taskDto.LedgerID);
            // The ledger must exist for the item to be returned; it is passed to the converter
            // along with the item.
            AppServiceResult<LedgerDTO> ledgerResult = queryLocalLedger.GetLedger(ledgerId);

            if (!ledgerResult.IsSuccess || ledgerResult.Data == null)
            {
                apiResult.IsFailed(ApiCode.Ledger_Site_NotExist);

                return apiResult;
            }

            LedgerDTO ledgerDto = ledgerResult.Data;
            // The item is searched only within this task's list, so an item ID from another task
            // yields Task_Item_NotFind. The first match by ID is used.
            TaskItemDTO taskItemDto = taskDto.TaskItemList.Find(a => string.Equals(a.ID, taskItemIDModel.TaskItemID));

            if (taskItemDto == null)
            {
                apiResult.IsFailed(ApiCode.Task_Item_NotFind);

                return apiResult;
            }

            // Converts the single item together with the task's ledger.
            apiResult.IsSuccess(TaskConvert.ToTaskItemInfoModel(taskItemDto, ledgerDto));

            return apiResult;
        }

        /// <summary>
        /// Query Task Item Attachement List
        /// </summary>
        /// <param name="taskItemIDModel"></param>
        /// <returns></returns>
        [Route("item/attachement/list")]
        [HttpPost]
        public ApiResult<TaskItemAttachModels> QueryTaskItemAttachementList(TaskItemIDModel taskItemIDModel)
        {
            ApiResult<TaskItemAttachModels> apiResult = new ApiResult<TaskItemAttachModels>();

            if (taskItemIDModel == null
                || string.IsNullOrEmpty(taskItemIDModel.TaskID)
                || string.IsNullOrEmpty(taskItemIDModel.TaskItemID))
            {
                apiResult.IsFailed(ApiCode.Request_Parm_Error);

                return apiResult;
            }

            QueryLocalTaskService queryTaskService = new QueryLocalTaskService();
            PelriBex.Navitir.Types.TaskID taskId = new PelriBex.Navitir.Types.TaskID(taskItemIDModel.TaskID);
            AppServiceResult<TaskDTO> result = queryTaskService.GetTask(taskId);

            if (!result.IsSuccess)
            {
                apiResult.IsFailed(result.Message);

                return apiResult;
            }

            var taskDto = result.Data;
            QueryLocalLedgerService queryLocalLedger = new QueryLocalLedgerService();
            PelriBex.Navitir.Types.LedgerID ledgerId = new PelriBex.Navitir.Types.LedgerID(taskDto.LedgerID);
            AppServiceResult<LedgerDTO> ledgerResult = queryLocalLedger.GetLedger(ledgerId);

            if (!ledgerResult.IsSuccess || ledgerResult.Data == null)
            {
                apiResult.IsFailed(ApiCode.Ledger_Site_NotExist);

                return apiResult;
            }

            var ledgerModel = ledgerResult.Data;

            // Same lookup as the item detail action: the item must belong to the requested task.
            TaskItemDTO taskItemDto = taskDto.TaskItemList.Find(a => string.Equals(a.ID, taskItemIDModel.TaskItemID));

            if (taskItemDto == null)
            {
                apiResult.IsFailed(ApiCode.Task_Item_NotFind);

                return apiResult;
            }

            // The attachment list is built from the task item alone.
            apiResult.IsSuccess(TaskConvert.ToTaskItemAttachmentModel(taskItemDto));

            return apiResult;
        }
        /// <summary>
        /// Query Task Item Attachement Data
        /// </summary>
        /// <param name="taskItemIDModel"></param>
        /// <returns></returns>
        [Route("item/attachement/data")]
        [HttpPost]
        public ApiResult<TaskItemAttachInfoModel> AnalysisAttachement(TaskItemAttachmentIDModel taskItemIDModel)
        {
            ApiResult<TaskItemAttachInfoModel> apiResult = new ApiResult<TaskItemAttachInfoModel>();

            // Only TaskID and TaskItemID are required here; AttachementID is not part of this
            // check.
            if (taskItemIDModel == null
                || string.IsNullOrEmpty(taskItemIDModel.TaskID)
                || string.IsNullOrEmpty(taskItemIDModel.TaskItemID))
            {
                apiResult.IsFailed(ApiCode.Request_Parm_Error);

                return apiResult;
            }

            QueryLocalTaskService queryTaskService = new QueryLocalTaskService();
            PelriBex.Navitir.Types.TaskID taskId = new PelriBex.Navitir.Types.TaskID(taskItemIDModel.TaskID);
            AppServiceResult<TaskDTO> result = queryTaskService.GetTask(taskId);

            if (!result.IsSuccess)
            {
                apiResult.IsFailed(result.Message);

                return apiResult;
            }

            var taskDto = result.Data;
            QueryLocalLedgerService queryLocalLedger = new QueryLocalLedgerService();
            PelriBex.Navitir.Types.LedgerID ledgerId = new PelriBex.Navitir.Types.LedgerID(taskDto.LedgerID);
            AppServiceResult<LedgerDTO> ledgerResult = queryLocalLedger.GetLedger(ledgerId);

            if (!ledgerResult.IsSuccess || ledgerResult.Data == null)
            {
                apiResult.IsFailed(ApiCode.Ledger_Site_NotExist);

                return apiResult;
            }

            LedgerDTO ledgerModel = ledgerResult.Data;

            TaskItemDTO taskItemDto = taskDto.TaskItemList.Find(a => string.Equals(a.ID, taskItemIDModel.TaskItemID));

            if (taskItemDto == null)
            {
                apiResult.IsFailed(ApiCode.Task_Item_NotFind);

                return apiResult;
            }

            // Attachments are matched by an ID derived from the file name of IRPath, encoded with
            // FileUtil.StringToBase64String and compared exactly with the request's AttachementID.
            // A null AttachmentList yields null through the ?. operator and ends in
            // Task_Attachment_NotFind. If two attachments share an IR file name, the first is
            // used.
            AttachmentDTO attachementDto = taskItemDto.AttachmentList?.Find(a => string.Equals(FileUtil.StringToBase64String(Path.GetFileName(a.IRPath)), taskItemIDModel.AttachementID));

            if (attachementDto == null)
            {
                apiResult.IsFailed(ApiCode.Task_Attachment_NotFind);
                return apiResult;
            }
            // Only the matched attachment is converted; the task item and ledger are not passed
            // on.
            apiResult.IsSuccess(TaskConvert.ToTaskItemAttachInfoModel(attachementDto));
            return apiResult;
        }
    }
}
