/*
 * Serves a GET endpoint that summarises one task. It checks the task ID, loads the task, looks up
 * its site's name and counts the task's items by effective defect type into a single model. A
 * missing task fails with Task_Not_Exist, while a failed site lookup only leaves the site name
 * null.
 */
using PelriBex.Navitir.Types;
using PelriBex.Navitir.WebApi.Common;
using PelriBex.Navitir.WebApi.Model.Dto;
using PelriBex.Navitir.WebApi.Overview.Model;
using PelriBex.Navitir.WebApi.Result;
using PelriBex.Navitir.WebApi.Task.Model;
using NORVAVAN.PdmIR.Application.Task.Service;
using System;
using System.Linq;
using System.Web.Http;

namespace PelriBex.Navitir.WebApi.Overview
{
    [ApiAuth()]
    public class QueryTaskOverViewController : ApiController
    {
        /// <summary>
        /// One service instance is created with each controller instance and is used only by
        /// QueryTaskView.
        /// </summary>
        private QueryLocalTaskService taskService = new QueryLocalTaskService();
        [Route("api/overview/task"), HttpGet]
        public ApiResult<ViewTaskStatisticalVO> QueryTaskView(string taskId="")
        {
            var result = new ApiResult<ViewTaskStatisticalVO>();
            // Any non-zero code from CheckTask becomes the response's failure code.
            var outcom = CheckHelper.CheckTask(taskId);
            if(outcom!=0)
            {
                result.IsFailed((int)outcom);
                return result;
            }
            var taskResult = taskService.GetTask(new TaskID(taskId));
            if (!taskResult.IsSuccess)
            {
                result.IsFailed(ApiCode.Task_Not_Exist);
                return result;
            }
            var taskDto = taskResult.Data;
            var siteService = new NORVAVAN.PdmIR.Application.Ledger.QueryLocalLedgerService();
            var siteResult = siteService.GetLedger(new LedgerID(taskDto.LedgerID));
            var overviewVO = new ViewTaskStatisticalVO();
            // The site lookup does not have to succeed. On failure or missing data the name is
            // null, while SiteID still carries the task's ledger ID.
            overviewVO.SiteName = (siteResult.IsSuccess && siteResult.Data != null) ? siteResult.Data.Name : null;
            overviewVO.SiteID = taskDto.LedgerID;
            overviewVO.TaskName = taskDto.Name;
            overviewVO.TaskId = taskDto.ID;
            // The counts below cover every item of the task, with no date window or point filter.
            // Each uses the user's defect type unless it is Unknown, in which case it falls back
            // to the system type; so user Unknown over system General counts as a general defect.
            overviewVO.TaskOverviewInfo = new DiagnosisStatisticalModel();
            //任务整体诊断概况
            overviewVO.TaskOverviewInfo.UnknownCount = taskDto.TaskItemList.Count(p => (p.UserDefectType == DefectType.Unknown ? p.SystemDefectType : p.UserDefectType)  == DefectType.Unknown);
            overviewVO.TaskOverviewInfo.NormalCount = taskDto.TaskItemList.Count(p => (p.UserDefectType == DefectType.Unknown ? p.SystemDefectType : p.UserDefectType) == DefectType.OK);
            overviewVO.TaskOverviewInfo.AttentionCount = taskDto.TaskItemList.Count(p => (p.UserDefectType == DefectType.Unknown ? p.SystemDefectType : p.UserDefectType) == DefectType.Attention);
            overviewVO.TaskOverviewInfo.GeneralDefectCount = taskDto.TaskItemList.Count(p => (p.UserDefectType == DefectType.Unknown ? p.SystemDefectType : p.UserDefectType) == DefectType.General);
            overviewVO.TaskOverviewInfo.CriticalDefectCount = taskDto.TaskItemList.Count(p => (p.UserDefectType == DefectType.Unknown ? p.SystemDefectType : p.UserDefectType) == DefectType.Critical);
            overviewVO.TaskOverviewInfo.EmergencyDefectCount = taskDto.TaskItemList.Count(p => (p.UserDefectType == DefectType.Unknown ? p.SystemDefectType : p.UserDefectType) == DefectType.Emergency);

            result.Data = overviewVO;
            result.IsSuccess();
            return result;
        }
    }
}
