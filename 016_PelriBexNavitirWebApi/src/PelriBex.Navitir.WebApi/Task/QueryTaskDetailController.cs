/*
 * Returns the inspection records of a single task by id. After the id passes CheckHelper and the
 * task service finds the task, each task item is converted to a response object and given resource
 * ids for its infrared and visible-light files. Each attached diagnosis entry then receives ids
 * derived from the item's ID and that entry's file paths. The records come back in task item order
 * as a single unpaged page.
 */
using PelriBex.Navitir.Types;
using PelriBex.Navitir.WebApi.Common;
using PelriBex.Navitir.WebApi.Converter;
using PelriBex.Navitir.WebApi.Result;
using PelriBex.Navitir.WebApi.Task.Model;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Resource.DTO;
using NORVAVAN.PdmIR.Application.Resource.Service;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Service;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

namespace PelriBex.Navitir.WebApi.Task
{
    /// <summary>
    /// /任务详情
    /// </summary>
    [ApiAuth]
    public class QueryTaskDetailController : ApiController
    {
        /// <summary>
        /// 任务解析服务
        /// </summary>
        private QueryLocalTaskService queryTaskService = new QueryLocalTaskService();
        /// <summary>
        /// 根据文件路径生产文件资源id
        /// </summary>
        private readonly GenerateResourceKeyService queryFileResourceService = new GenerateResourceKeyService();

        /// <summary>
        /// 获取任务详情
        /// </summary>
        /// <param name="taskId"></param>
        [HttpGet, Route("api/task/detail")]
        public ApiResult<PageInfo<InspectionDataDto>> GetTaskDetail(string taskId = "")
        {
            //返回结果
            var result = new ApiResult<PageInfo<InspectionDataDto>>();
            var checkResult = CheckHelper.CheckTask(taskId);
            if (checkResult != 0)
            {
                result.IsFailed(checkResult);
                return result;
            }
            // Any unsuccessful lookup is reported as Task_Not_Exist, whatever the underlying
            // reason.
            var appResult = this.queryTaskService.GetTask(new TaskID(taskId));
            if (!appResult.IsSuccess)
            {
                result.IsFailed(ApiCode.Task_Not_Exist);
                return result;
            }
            var task = appResult.Data;
            List<InspectionDataDto> retData = new List<InspectionDataDto>();
            //任务详情
            foreach (TaskItemDTO item in task.TaskItemList)
            {
                var taskJP = TaskConvert.ToVO(item);
                // The main file keys are looked up by the converted object's ID; the returned
                // DCKey and IRKey fill the file id fields.
                var filePathDto = new ResourceKeyRequest { ID = taskJP.ID };
                var taskJpFilePath = queryFileResourceService.GetResourceKey(filePathDto);
                taskJP.DCFileId = taskJpFilePath.DCKey;
                taskJP.IRFileId = taskJpFilePath.IRKey;
                //任务详情附属诊断结果
                if (taskJP.DetailDiagnosisDatas != null && taskJP.DetailDiagnosisDatas.Count > 0)
                {
                    foreach (DetailDiagnosisDto dto in taskJP.DetailDiagnosisDatas)
                    {
                        // Each attached entry needs its own call, keyed by the item's ID with that
                        // entry's relative DC and IR paths, so an item with three entries makes
                        // three attach-key calls besides the main one.
                        var attachFiles = queryFileResourceService.GetResourceAttachKey(new ResourceAttachKeyRequest() { ID = item.ID, DCPath = dto.DCFileName, IRPath = dto.IRFileName });
                        dto.DCFileId = attachFiles.DCKey;
                        dto.IRFileId = attachFiles.IRKey;
                    }
                }
                retData.Add(taskJP);
            }
            // Single page holding every record: Page and TotalPage are 1, and Size and Total equal
            // the record count, 0 for a task with no items.
            result.Data = new PageInfo<InspectionDataDto>();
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
