/*
 * Serves two POST endpoints under web/ledger that return ledger inspection statistics for an
 * optional date range, wrapped in ApiResult. The overview endpoint lists the local ledgers,
 * queries statistics for each, and converts the collected results into one overview model. The
 * detail endpoint queries a single ledger by its ID. Both move a parsed end date one day later,
 * and both return DateFormat_Error before calling any service when a date fails to parse.
 */
using PelriBex.Navitir.WebApp.Overview.ViewModel;
using PelriBex.Navitir.WebApp.Result;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Statistics.DTO;
using NORVAVAN.PdmIR.Application.Statistics.Service;
using System;
using System.Collections.Generic;
using System.Web.Http;
using PelriBex.Navitir.Types;
using PelriBex.Navitir.WebApp.Overview.Converter;

namespace PelriBex.Navitir.WebApp.Overview
{

    [ApiAuth]
    [RoutePrefix("web/ledger")]
    public class QueryLedgerViewController : ApiController
    {

        [Route("overview")]
        [HttpPost]
        public ApiResult<LedgerOverViewModel> QueryLedgerView(QueryDateModel queryDate)
        {
            // With no request body, these extremes leave the range unbounded. If a body is sent,
            // both strings must parse, so an empty StartDate or EndDate fails here.
            DateTime startDate = DateTime.MinValue;
            DateTime endDate = DateTime.MaxValue;
            var result = new ApiResult<LedgerOverViewModel>();
            if (queryDate != null)
            {
                if (!DateTime.TryParse(queryDate.StartDate, out startDate))
                {
                    result.IsFailed(ApiCode.DateFormat_Error);
                    return result;
                }
                if (!DateTime.TryParse(queryDate.EndDate, out endDate))
                {
                    result.IsFailed(ApiCode.DateFormat_Error);
                    return result;
                }
                // An end date that parses to midnight becomes midnight of the next day, so times
                // on the chosen end day fall before the end.
                endDate = endDate.AddDays(1);
            }

            var localLedgerService = new QueryLocalLedgerService();
            var localLedgerResult = localLedgerService.QueryLedger();

            var ledgerInspectionStatisticsDTOs = new List<LedgerInspectionStatisticsDTO>();
            var queryStatisticsService = new QueryStatisticsService();

            // If listing ledgers fails, the call still succeeds with an empty overview rather than
            // reporting the failure.
            if (localLedgerResult.IsSuccess)
            {
                localLedgerResult.Data.ForEach(ledgerDTO =>
                {
                    var queryLedgerStatisticsResult = queryStatisticsService.GetLedgerInspectionStatistics(new LedgerID(ledgerDTO.ID), new QueryTime(startDate, endDate));
                    // A ledger whose statistics query fails is left out without notice, so the
                    // overview can cover fewer ledgers than were listed.
                    if (queryLedgerStatisticsResult.IsSuccess)
                    {
                        ledgerInspectionStatisticsDTOs.Add(queryLedgerStatisticsResult.Data);
                    }
                });
            }
            result.IsSuccess(ledgerInspectionStatisticsDTOs.ToLedgerOverViewModel());

            return result;
        }

        [Route("overview/detail")]
        [HttpPost]
        public ApiResult<LedgerInspectPointInfoModel> QueryLedger(QueryLedgerDateModel queryLedgerDate)
        {
            var result = new ApiResult<LedgerInspectPointInfoModel>();
            // A missing body or empty LedgerID is rejected, since this endpoint needs exactly one
            // ledger to query.
            if (queryLedgerDate == null || string.IsNullOrEmpty(queryLedgerDate.LedgerID))
            {
                result.IsFailed(ApiCode.Request_Parm_Error);
                return result;
            }
            var startDate = DateTime.MinValue;
            var endDate = DateTime.MaxValue;

            // The check short-circuits, so an empty StartDate keeps MinValue and only a non-empty,
            // unparseable one fails.
            if (!string.IsNullOrEmpty(queryLedgerDate.StartDate) && !DateTime.TryParse(queryLedgerDate.StartDate, out startDate))
            {
                result.IsFailed(ApiCode.DateFormat_Error);
                return result;
            }
            if (!string.IsNullOrEmpty(queryLedgerDate.EndDate))
            {
                if (!DateTime.TryParse(queryLedgerDate.EndDate, out endDate))
                {
                    result.IsFailed(ApiCode.DateFormat_Error);
                    return result;
                }
                // The shift sits inside this block because calling AddDays on the MaxValue default
                // would throw ArgumentOutOfRangeException.
                endDate = endDate.AddDays(1);
            }

            var queryStatisticsService = new QueryStatisticsService();
            var queryLedgerStatisticsResult = queryStatisticsService.GetLedgerInspectionStatistics(new LedgerID(queryLedgerDate.LedgerID), new QueryTime(startDate, endDate));

            if (queryLedgerStatisticsResult.IsSuccess)
            {
                result.IsSuccess(queryLedgerStatisticsResult.Data.ToLedgerInspectPointInfoModel());
            }
            else
            {
                // The service's message is passed through to the caller.
                result.IsFailed(queryLedgerStatisticsResult.Message);
            }
            return result;
        }

    }
}
