/*
 * Lists tasks as summary rows, optionally narrowed to one site (ledger) and to a creation-time
 * window. The time bounds are validated and parsed first, then a non-empty siteId must name an
 * existing ledger before the task service is asked for that ledger's tasks within the window.
 * Without a siteId all tasks are loaded and filtered in memory by CreatedDate. Each task becomes a
 * TaskModel, and the list is returned as one unpaged page.
 */
using PelriBex.Navitir.WebApi.Common;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Task.Service;
using System.Web.Http;
using System.Net.Http;
using PelriBex.Navitir.WebApi.Result;
using PelriBex.Navitir.WebApi.Task.Model;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Task.DTO;
using System.Collections.Generic;
using System.Linq;
using NORVAVAN.PdmIR.Application.Ledger.DTO;

namespace PelriBex.Navitir.WebApi.Task
{
    /// <summary>
    /// 查询任务列表接口
    /// </summary>
    [ApiAuth]
    public class QueryTaskListController : ApiController
    {
        /// <summary>
        /// 验证台账是否存在
        /// </summary>
        private readonly VerifyLocalLedgerService verifyLocalLedgerService = new VerifyLocalLedgerService();

        /// <summary>
        /// 查询工作计划
        /// </summary>
        private readonly QueryLocalTaskService queryLocalTaskService = new QueryLocalTaskService();
        /// <summary>
        /// 获取工作计划列表
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        [HttpGet, Route("api/task/list")]
        public ApiResult<PageInfo<TaskModel>> QueryList(string siteId = "", string startTime="",string endTime="")
        {
            //返回结果
            var result = new ApiResult<PageInfo<TaskModel>>();

            QueryTime time = null;
            // time stays null, meaning no date limit, when both bounds are empty strings;
            // otherwise CheckTime must return 0 before both strings are parsed with
            // DateTime.Parse.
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
                    time = new QueryTime(System.DateTime.Parse(startTime), System.DateTime.Parse(endTime));
                }
            }
            LedgerID lid = null;
            List<TaskDTO> data = null;
            // A null or empty siteId means all sites; a given one is verified first, so an unknown
            // ledger returns Ledger_Not_Exist instead of an empty list.
            if (!string.IsNullOrEmpty(siteId))
            {
                //验证台账是否存在
                if (!verifyLocalLedgerService.ExistLedger(new LedgerID(siteId)))
                {
                    result.IsFailed(ApiCode.Ledger_Not_Exist);
                    return result;
                }
                lid = new LedgerID(siteId);
                data = this.queryLocalTaskService.QueryTask(lid, time).Data;
            }
            else
            {
                // A null time keeps every task; otherwise QueryTime.InRange decides on each task's
                // CreatedDate.
                data = this.queryLocalTaskService.QueryTask().Data.FindAll(t => time == null || time.InRange(t.CreatedDate));
            }

            List<TaskModel> list = new List<TaskModel>();
            foreach (TaskDTO dto in data)
            {
                TaskModel model = new TaskModel();
                model.SiteName = dto.LedgerName;
                model.SiteId = dto.LedgerID;
                model.TaskName = dto.Name;
                model.TaskId = dto.ID;
                // Format "G" is the general date with long time pattern of the server's current
                // culture, so the text layout depends on that culture.
                model.CreatedTime = dto.CreatedDate.ToString("G");
                list.Add(model);
            }
            // Everything is returned as a single page, with Page and TotalPage at 1 and Size and
            // Total both set to the row count.
            result.Data = new PageInfo<TaskModel>();
            result.Data.Page = 1;
            result.Data.TotalPage = 1;
            result.Data.Datas = list;
            result.Data.Size = result.Data.Datas.Count();
            result.Data.Total = result.Data.Datas.Count();
            result.IsSuccess();
            return result;
        }
    }
}
