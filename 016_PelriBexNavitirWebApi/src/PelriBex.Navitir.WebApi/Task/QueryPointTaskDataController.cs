/*
 * Returns every inspection record captured for one inspection point across all local tasks,
 * optionally limited to a shot-date window. The request is checked in order (time range, point id,
 * ledger lookup), and the first failing check ends the call with its error code. Each matching
 * task item is converted to a response object, and the resource-key service then fills in file ids
 * for the item's own infrared and visible-light files and for each attached diagnosis file.
 * Results come back as one unpaged page.
 */
using PelriBex.Navitir.WebApi.Common;
using PelriBex.Navitir.WebApi.Result;
using PelriBex.Navitir.WebApi.Converter;
using PelriBex.Navitir.WebApi.Task.Model;
using NORVAVAN.PdmIR.Application.Task.Service;
using System.Web.Http;
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application.Ledger;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Resource.Service;
using NORVAVAN.PdmIR.Application.Resource.DTO;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System.Linq;
using System;
using NORVAVAN.PdmIR.Application.Task.DTO;

namespace PelriBex.Navitir.WebApi.Task
{
    /// <summary>
    /// /巡检点任务数据
    /// </summary>
    [ApiAuth]
    public class QueryPointTaskDataController : ApiController
    {
        /// <summary>
        /// 根据文件路径生产文件资源id
        /// </summary>
        private readonly GenerateResourceKeyService queryFileResourceService = new GenerateResourceKeyService();

        /// <summary>
        /// 获取巡检点任务数据
        /// </summary>
        /// <param name="inspectionPointId"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        [HttpGet, Route("api/inspectionpoint/task")]
        public ApiResult<PageInfo<TaskInspectionDataDto>> GetPointTaskDetail(string inspectionPointId = "", string startTime = "", string endTime = "")
        {
            //返回结果
            var result = new ApiResult<PageInfo<TaskInspectionDataDto>>();
            bool isTime = false;
            // The time range is checked unless both bounds are empty strings (the defaults); a
            // null bound still goes to CheckTime, whose non-zero return is the API error code sent
            // back.
            if (startTime != null || endTime != null)
            {
                if (startTime != "" || endTime != "")
                {
                    var checkTimeResult = CheckHelper.CheckTime(startTime, endTime);
                    if (checkTimeResult != 0)
                    {
                        result.IsFailed(checkTimeResult);
                        return result;
                    }
                    isTime = true;
                }
            }
            //验证点编号  
            var checkResult = CheckHelper.CheckPoint(inspectionPointId);
            if (checkResult != 0)
            {
                result.IsFailed(checkResult);
                return result;
            }
            // The point id is resolved to its ledger entry, because tasks are linked to a point
            // through that ledger's ID rather than directly.
            var ledgerDTO = new QueryLocalLedgerService().GetLedger(new PointID(inspectionPointId));
            if (ledgerDTO == null)
            {
                result.IsFailed(ApiCode.Ledger_Point_NotExist);
                return result;
            }
            // Loads all local tasks and keeps those whose LedgerID matches the ledger's ID
            // exactly, using an ordinal, case-sensitive string comparison.
            var tasks = new QueryLocalTaskService().QueryTask().Data.FindAll(t=>string.Equals(t.LedgerID, ledgerDTO.ID));
            var retData = new List<TaskInspectionDataDto>();
            if(tasks!=null&&tasks.Count()>0)
            {
                foreach (TaskDTO task in tasks)
                {
                    // A task may hold items for several points, so only items whose PointId equals
                    // the requested id are taken.
                    foreach (TaskItemDTO item in task.TaskItemList.Where(p => string.Equals(p.PointId, inspectionPointId)))
                    {
                        var taskJP = TaskConvert.ToVO(item);
                        var filePathDto = new ResourceKeyRequest { ID = taskJP.ID };
                        var taskJpFilePath = queryFileResourceService.GetResourceKey(filePathDto);
                        taskJP.DCFileId = taskJpFilePath.DCKey;
                        taskJP.IRFileId = taskJpFilePath.IRKey;
                        //任务详情附属诊断结果
                        if (taskJP.DetailDiagnosisDatas != null && taskJP.DetailDiagnosisDatas.Count > 0)
                        {
                            foreach (DetailDiagnosisDto dto in taskJP.DetailDiagnosisDatas)
                            {
                                // Attached files are keyed by the owning task item's ID plus each
                                // entry's own relative paths, not by the converted object's ID.
                                var attachFiles = queryFileResourceService.GetResourceAttachKey(new ResourceAttachKeyRequest() { ID = item.ID, DCPath = dto.DCFileName, IRPath = dto.IRFileName });
                                dto.DCFileId = attachFiles.DCKey;
                                dto.IRFileId = attachFiles.IRKey;
                            }
                        }
                        retData.Add(taskJP);
                    }
                }
                if (isTime)
                {
                    // The window is inclusive at both ends and runs after conversion and key
                    // lookup for every item; ShotDate and both bounds are parsed with
                    // Convert.ToDateTime in the current culture.
                    retData = retData.Where(p => Convert.ToDateTime(p.ShotDate) >= Convert.ToDateTime(startTime) && Convert.ToDateTime(p.ShotDate) <= Convert.ToDateTime(endTime)).ToList();
                }
            }
            // All results go out as a single page: Page and TotalPage are 1, and Size and Total
            // both equal the number of records, 0 when nothing matched.
            result.Data = new PageInfo<TaskInspectionDataDto>();
            result.Data.Page = 1;
            result.Data.TotalPage = 1;
            result.Data.Datas = retData;
            result.Data.Size = result.Data.Datas.Count();
            result.Data.Total = result.Data.Datas.Count();
            result.IsSuccess();
            return result;
        }
    }
}
