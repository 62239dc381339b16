/*
 * Builds a site's daily overview: defect counts per inspection point and totals for the whole
 * site. The site ID is checked and its ledger loaded, and only then is the optional time range
 * validated. For each point in the ledger, the daily service supplies that point's inspection
 * records. These are optionally cut to the range and counted by defect result. The site totals are
 * then summed from the per-point counts, so the two levels always agree.
 */
using PelriBex.Navitir.WebApi.Common;
using PelriBex.Navitir.WebApi.Model.Dto;
using PelriBex.Navitir.WebApi.Overview.Model;
using PelriBex.Navitir.WebApi.Result;
using PelriBex.Navitir.WebApi.Task.Model;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using System.Web.Http.Description;

namespace PelriBex.Navitir.WebApi.Overview
{
    [ApiAuth]
    public class QueryDailyOverViewController : ApiController
    {
        [Route("api/overview/daily")]
        [HttpGet]
        public ApiResult<ViewDailyStatisticalVO> QueryDailyView(string siteId = "", string startTime = "", string endTime = "")
        {
            ApiResult<ViewDailyStatisticalVO> result = new ApiResult<ViewDailyStatisticalVO>();

            int checkSiteResult = CheckHelper.CheckSite(siteId);
            if (checkSiteResult != 0)
            {
                result.IsFailed(checkSiteResult);
                return result;
            }

            AppServiceResult<LedgerDTO> ledgerResult = new NORVAVAN.PdmIR.Application.Ledger.QueryLocalLedgerService().GetLedger(new Navitir.Types.LedgerID(siteId));
            // A missing ledger returns before the time range is examined, so an unknown site is
            // reported as Ledger_Not_Exist even when the times are also invalid.
            if (!ledgerResult.IsSuccess)
            {
                result.IsFailed(ApiCode.Ledger_Not_Exist);
                return result;
            }

            // As in the point endpoint, the range is validated when either bound is non-empty; two
            // empty strings leave every record counted.
            bool flag = false;
            if (startTime != null || endTime != null)
            {
                if (startTime != "" || endTime != "")
                {
                    int checkTimeResult = CheckHelper.CheckTime(startTime, endTime);
                    if (checkTimeResult != 0)
                    {
                        result.IsFailed(checkTimeResult);
                        return result;
                    }
                    flag = true;
                }
            }

            ViewDailyStatisticalVO dailyView = new ViewDailyStatisticalVO();

            var ledger = ledgerResult.Data;
            dailyView.SiteID = ledger.ID;
            dailyView.SiteName = ledger.Name;

            dailyView.dailyOverviewInfo = new DiagnosisStatisticalModel();
            dailyView.InspectionPointInfos = new List<PointDailyStatisticalDto>();
            // Every point in the ledger gets an entry, including points with no inspection data,
            // whose counts stay at zero.
            foreach (var point in ledger.InspectionPointList)
            {
                PointDailyStatisticalDto pointDailyStatistical = new PointDailyStatisticalDto();
                pointDailyStatistical.ID = point.ID;
                pointDailyStatistical.DailyOverviewInfo = new DiagnosisStatisticalModel();
                // A new daily service instance is created for each point, and each call passes the
                // site's ledger ID together with that point's ID.
                var pointInspectData = new NORVAVAN.PdmIR.Application.Daily.Service.QueryLocalLedgerDailyService().GetPointInspectData(new Navitir.Types.LedgerID(siteId), new Navitir.Types.PointID(point.ID));

                if (pointInspectData != null)
                {
                    var inspectDataList = pointInspectData.InspectDataList;
                    if (flag)
                    {
                        // Both bounds are inclusive, and the records are compared on their
                        // DateTime ShotDateTime. Only the local list is replaced; pointInspectData
                        // itself keeps every record.
                        inspectDataList = pointInspectData.InspectDataList.Where<InspectDataDTO>(p => p.ShotDateTime >= Convert.ToDateTime(startTime) && p.ShotDateTime <= Convert.ToDateTime(endTime)).ToList();
                    }
                    // Each count is a separate pass over the list for one DefectType. A record
                    // whose DefectResult is none of the six listed adds to no count.
                    pointDailyStatistical.DailyOverviewInfo.UnknownCount = inspectDataList.Count(p => p.DefectResult == Navitir.Types.DefectType.Unknown);
                    pointDailyStatistical.DailyOverviewInfo.NormalCount = inspectDataList.Count(p => p.DefectResult == Navitir.Types.DefectType.OK);
                    pointDailyStatistical.DailyOverviewInfo.AttentionCount = inspectDataList.Count(p => p.DefectResult == Navitir.Types.DefectType.Attention);
                    pointDailyStatistical.DailyOverviewInfo.GeneralDefectCount = inspectDataList.Count(p => p.DefectResult == Navitir.Types.DefectType.General);
                    pointDailyStatistical.DailyOverviewInfo.CriticalDefectCount = inspectDataList.Count(p => p.DefectResult == Navitir.Types.DefectType.Critical);
                    pointDailyStatistical.DailyOverviewInfo.EmergencyDefectCount = inspectDataList.Count(p => p.DefectResult == Navitir.Types.DefectType.Emergency);
                }
                dailyView.InspectionPointInfos.Add(pointDailyStatistical);
            }
            // The site totals are summed from the per-point entries already built. A point with 2
            // OK and 1 Attention plus a point with 1 OK give a NormalCount of 3 and an
            // AttentionCount of 1.
            dailyView.dailyOverviewInfo.UnknownCount = dailyView.InspectionPointInfos.Sum(p => p.DailyOverviewInfo.UnknownCount);
            dailyView.dailyOverviewInfo.NormalCount = dailyView.InspectionPointInfos.Sum(p => p.DailyOverviewInfo.NormalCount);
            dailyView.dailyOverviewInfo.AttentionCount = dailyView.InspectionPointInfos.Sum(p => p.DailyOverviewInfo.AttentionCount);
            dailyView.dailyOverviewInfo.GeneralDefectCount = dailyView.InspectionPointInfos.Sum(p => p.DailyOverviewInfo.GeneralDefectCount);
            dailyView.dailyOverviewInfo.CriticalDefectCount = dailyView.InspectionPointInfos.Sum(p => p.DailyOverviewInfo.CriticalDefectCount);
            dailyView.dailyOverviewInfo.EmergencyDefectCount = dailyView.InspectionPointInfos.Sum(p => p.DailyOverviewInfo.EmergencyDefectCount);
            result.Data = dailyView;
            result.IsSuccess();
            return result;
        }

    }
}
