/*
 * Serves a GET endpoint that builds defect counts for one site. It checks the site ID, makes sure
 * the ledger exists and, if a time window is given, checks that window. It then walks each
 * inspection point of the ledger. For each point it counts task items by their effective defect
 * type and, separately, counts daily inspection records by their stored result, both narrowed to
 * the window when one applies. The site totals are summed from the per-point figures, so the
 * totals always match the points. Any failed check returns early with an error code and no data.
 */
using PelriBex.Navitir.Types;
using PelriBex.Navitir.WebApi.Common;
using PelriBex.Navitir.WebApi.Model.Dto;
using PelriBex.Navitir.WebApi.Overview.Model;
using PelriBex.Navitir.WebApi.Result;
using PelriBex.Navitir.WebApi.Task.Model;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

namespace PelriBex.Navitir.WebApi.Overview
{
    [ApiAuth()]
    public class QueryLedgerOverviewController :ApiController
    {
        /// <summary>
        /// The empty-string defaults mean a call with no query parameters counts over all dates,
        /// but the site ID still goes through CheckSite.
        /// </summary>
        [Route("api/overview/ledger"),HttpGet]
        public ApiResult<ViewLedgerStatisticalVO> QueryLedgerView(string siteId="", string startTime = "", string endTime = "")
        {
            var result = new ApiResult<ViewLedgerStatisticalVO>();
            // A non-zero code from CheckSite is passed straight to the caller as the failure code.
            var outcom = CheckHelper.CheckSite(siteId);
            if (outcom != 0)
            {
                result.IsFailed((int)outcom);
                return result;
            }
            var siteService = new QueryLocalLedgerService();
            // The ledger supplies the inspection point list and the name and ID returned in the
            // response. If it cannot be loaded, the request fails with Ledger_Not_Exist rather
            // than returning empty counts.
            var siteResult = siteService.GetLedger(new LedgerID(siteId));
            if (!siteResult.IsSuccess)
            {
                result.IsFailed(ApiCode.Ledger_Not_Exist);
                return result;
            }
            // isCheck turns on date filtering for both task and daily counts. Filtering is skipped
            // only when both bounds are empty strings or both are null. Any other mix, such as one
            // empty and one set, goes through CheckTime and, if accepted, filters with both
            // bounds.
            var isCheck= false;
            if (startTime!=null || endTime !=null)
            {
                if(!(startTime=="" && endTime==""))
                {
                    var resultFlag1 = CheckHelper.CheckTime(startTime, endTime);
                    if (resultFlag1 != 0)
                    {
                        result.IsFailed((int)resultFlag1);
                        return result;
                    }
                    isCheck = true;
                }
            }
            // These containers are created before the loop so that the totals have zero-valued
            // models even when a service call fails.
            var overviewVO = new ViewLedgerStatisticalVO();
            overviewVO.TaskOverviewInfo = new DiagnosisStatisticalModel();
            overviewVO.DailyOverviewInfo = new DiagnosisStatisticalModel();
            overviewVO.InspectionPointInfos = new List<PointStatisticalDto>();
            var deviceType =siteResult.Data;
            var taskService = new QueryLocalTaskService();
            // Tasks are fetched once for all points. If this call fails, every point keeps zero
            // task counts while its daily counts are still filled.
            var taskList = taskService.QueryTask();
            var dailyService = new QueryLocalLedgerDailyService();
            foreach(var pointDto in deviceType.InspectionPointList)
            {
                var pointStatisticalDto =new PointStatisticalDto();
                pointStatisticalDto.ID = (pointDto.ID);
                pointStatisticalDto.TaskOverviewInfo = new DiagnosisStatisticalModel();
                if (taskList.IsSuccess)
                {
                    // Only tasks that belong to this site are counted, and this filter runs again
                    // for every point.
                    var taskFilte = taskList.Data.FindAll(a => string.Equals(a.LedgerID, siteId) == true);
                    if(isCheck)
                    {
                        // Both bounds are inclusive, and each side is converted from the query
                        // string on every comparison.
                        taskFilte = taskFilte.Where(p => (Convert.ToDateTime(p.CreatedDate) >= Convert.ToDateTime(startTime) && Convert.ToDateTime(p.CreatedDate) <= Convert.ToDateTime(endTime))).ToList();
                    }
                    foreach(var item in taskFilte)
                    {
                        // Each task adds to the point's running totals. The effective type is the
                        // user's classification unless that is Unknown, in which case the system's
                        // is used. For example, user OK over system Critical counts as Normal,
                        // while user Unknown over system Attention counts as Attention.
                        pointStatisticalDto.TaskOverviewInfo.UnknownCount += item.TaskItemList.Where(p => (p.PointId == pointDto.ID)).Count(p => (p.UserDefectType == DefectType.Unknown ? p.SystemDefectType : p.UserDefectType) == DefectType.Unknown);
                        pointStatisticalDto.TaskOverviewInfo.NormalCount += item.TaskItemList.Where(p => (p.PointId == pointDto.ID)).Count(p => (p.UserDefectType == DefectType.Unknown ? p.SystemDefectType : p.UserDefectType)  == DefectType.OK);
                        pointStatisticalDto.TaskOverviewInfo.AttentionCount += item.TaskItemList.Where(p => (p.PointId == pointDto.ID)).Count(p => (p.UserDefectType == DefectType.Unknown ? p.SystemDefectType : p.UserDefectType) == DefectType.Attention);
                        pointStatisticalDto.TaskOverviewInfo.GeneralDefectCount += item.TaskItemList.Where(p => (p.PointId == pointDto.ID)).Count(p => (p.UserDefectType == DefectType.Unknown ? p.SystemDefectType : p.UserDefectType) == DefectType.General);
                        pointStatisticalDto.TaskOverviewInfo.CriticalDefectCount += item.TaskItemList.Where(p => (p.PointId == pointDto.ID)).Count(p => (p.UserDefectType == DefectType.Unknown ? p.SystemDefectType : p.UserDefectType) == DefectType.Critical);
                        pointStatisticalDto.TaskOverviewInfo.EmergencyDefectCount += item.TaskItemList.Where(p => (p.PointId == pointDto.ID)).Count(p => (p.UserDefectType == DefectType.Unknown ? p.SystemDefectType : p.UserDefectType) == DefectType.Emergency);
                    }
                }
                pointStatisticalDto.DailyOverviewInfo = new DiagnosisStatisticalModel();
                // The ledger ID for this lookup comes from the loaded ledger's own ID, not the raw
                // siteId argument. A null result leaves this point's daily counts at zero.
                var dailyInfo = dailyService.GetPointInspectData(new LedgerID(deviceType.ID), new PointID(pointDto.ID));
                if(dailyInfo!=null)
                {
                    var inpectDto = dailyInfo.InspectDataList;
                    if(isCheck)
                    {
                        // The same inclusive window as for tasks is used, here applied to
                        // ShotDateTime.
                        inpectDto = inpectDto.Where(p => (p.ShotDateTime >= Convert.ToDateTime(startTime) && p.ShotDateTime <= Convert.ToDateTime(endTime))).ToList();
                    }
                    // Daily records use their stored DefectResult directly, with no user override.
                    // Counts are assigned rather than added, since each point is looked up once.
                    pointStatisticalDto.DailyOverviewInfo.UnknownCount = inpectDto.Count(p => p.DefectResult == DefectType.Unknown);
                    pointStatisticalDto.DailyOverviewInfo.NormalCount = inpectDto.Count(p => p.DefectResult == DefectType.OK);
                    pointStatisticalDto.DailyOverviewInfo.AttentionCount = inpectDto.Count(p => p.DefectResult == DefectType.Attention);
                    pointStatisticalDto.DailyOverviewInfo.GeneralDefectCount = inpectDto.Count(p => p.DefectResult == DefectType.General);
                    pointStatisticalDto.DailyOverviewInfo.CriticalDefectCount = inpectDto.Count(p => p.DefectResult == DefectType.Critical);
                    pointStatisticalDto.DailyOverviewInfo.EmergencyDefectCount = inpectDto.Count(p => p.DefectResult == DefectType.Emergency);
                }
                overviewVO.InspectionPointInfos.Add(pointStatisticalDto);               
            }
            // Totals are sums over the per-point models, so task items whose PointId matches no
            // inspection point in the ledger never reach them. For example, points with Normal
            // counts of 3 and 2 give a site Normal count of 5.
            overviewVO.TaskOverviewInfo.UnknownCount = overviewVO.InspectionPointInfos.Sum(p => p.TaskOverviewInfo.UnknownCount);
            overviewVO.TaskOverviewInfo.NormalCount = overviewVO.InspectionPointInfos.Sum(p => p.TaskOverviewInfo.NormalCount);
            overviewVO.TaskOverviewInfo.AttentionCount = overviewVO.InspectionPointInfos.Sum(p => p.TaskOverviewInfo.AttentionCount);
            overviewVO.TaskOverviewInfo.GeneralDefectCount = overviewVO.InspectionPointInfos.Sum(p => p.TaskOverviewInfo.GeneralDefectCount);
            overviewVO.TaskOverviewInfo.CriticalDefectCount = overviewVO.InspectionPointInfos.Sum(p => p.TaskOverviewInfo.CriticalDefectCount);
            overviewVO.TaskOverviewInfo.EmergencyDefectCount = overviewVO.InspectionPointInfos.Sum(p => p.TaskOverviewInfo.EmergencyDefectCount);
            overviewVO.DailyOverviewInfo.UnknownCount = overviewVO.InspectionPointInfos.Sum(p => p.DailyOverviewInfo.UnknownCount);
            overviewVO.DailyOverviewInfo.NormalCount = overviewVO.InspectionPointInfos.Sum(p => p.DailyOverviewInfo.NormalCount);
            overviewVO.DailyOverviewInfo.AttentionCount = overviewVO.InspectionPointInfos.Sum(p => p.DailyOverviewInfo.AttentionCount);
            overviewVO.DailyOverviewInfo.GeneralDefectCount = overviewVO.InspectionPointInfos.Sum(p => p.DailyOverviewInfo.GeneralDefectCount);
            overviewVO.DailyOverviewInfo.CriticalDefectCount = overviewVO.InspectionPointInfos.Sum(p => p.DailyOverviewInfo.CriticalDefectCount);
            overviewVO.DailyOverviewInfo.EmergencyDefectCount = overviewVO.InspectionPointInfos.Sum(p => p.DailyOverviewInfo.EmergencyDefectCount);
            // The ID and name come from the ledger record rather than from the request.
            overviewVO.ID = deviceType.ID;
            overviewVO.SiteName = deviceType.Name;
            result.Data = overviewVO;
            result.IsSuccess();
            return result;
        }
    }
}
