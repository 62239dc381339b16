/*
 * Handles two read-only POST endpoints under web/daily for a local ledger. Query lists a point's
 * daily inspection records within an optional date range. Detail returns one record by its
 * DailyID. Both check the IDs, load the ledger with QueryLocalLedgerService, and confirm that the
 * point belongs to it before calling QueryLocalLedgerDailyService. The results are then turned
 * into view models by the Daily.Converter extension methods. Detail also combines the record with
 * IR info built from its IRPath and with the point's template.
 */
using PelriBex.Web.WebAPI;
using PelriBex.Navitir.WebApp.Daily.ViewModel;
using PelriBex.Navitir.WebApp.Result;
using System;
using System.Collections.Generic;
using System.Web.Http;
using PelriBex.Navitir.WebApp.Daily.Converter;
using PelriBex.Navitir.WebApp.IR;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.Navitir.Types;

namespace PelriBex.Navitir.WebApp.Daily
{
    /// <summary>
    /// 查询本地台账日常数据
    /// </summary>
    [ApiAuth]
    [RoutePrefix("web/daily")]
    public class QueryDaily2Controller:ApiController
    {
        /// <summary>
        /// 查询ledger日常数据
        /// </summary>
        /// <param name="queryDate"></param>
        /// <returns></returns>
        [Route("query")]
        [HttpPost]
        public ApiResult<List<DailyInspectDataInfoModel>> Query(QueryDailyTargetDateModel queryDate)
        {
            ApiResult<List<DailyInspectDataInfoModel>> apiResult = new ApiResult<List<DailyInspectDataInfoModel>>();

            // StartDate and EndDate are optional, so only the ledger and point IDs are checked
            // here.
            if (queryDate == null || string.IsNullOrEmpty(queryDate.LedgerID) 
                || string.IsNullOrEmpty(queryDate.PointID))
            {
                apiResult.IsFailed(ErrorCode.ERROR_PARAM); //参数错误
                return apiResult;
            }

            // An empty bound keeps its default of MinValue or MaxValue, which leaves that side of
            // the range open.
            DateTime startTime = DateTime.MinValue;
            DateTime endTime = DateTime.MaxValue;

            if (!string.IsNullOrEmpty(queryDate.StartDate))
            {
                // DateTime.TryParse reads the text with the current culture. Text that fails to
                // parse is rejected instead of being ignored.
                if (!DateTime.TryParse(queryDate.StartDate, out startTime))
                {
                    apiResult.IsFailed(ErrorCode.ERROR_INVALID_DATE); //开始时间格式不正确 
                    return apiResult;
                }
            }
            if (!string.IsNullOrEmpty(queryDate.EndDate))
            {
                if (!DateTime.TryParse(queryDate.EndDate, out endTime))
                {
                    apiResult.IsFailed(ErrorCode.ERROR_INVALID_DATE);  //结束时间格式不正确
                    return apiResult;
                }
                else
                {
                    // This makes the end date inclusive. An EndDate that parses to midnight of day
                    // D becomes midnight of D+1, so records taken at any time on D fall inside the
                    // range.
                    endTime = endTime.AddDays(1); //包含结束时间
                }
            }

            // 查询台账数据
            AppServiceResult<LedgerDTO> ledgerRes = new QueryLocalLedgerService().GetLedger(
                new LedgerID(queryDate.LedgerID));

            // A failed ledger call and a success with null Data are treated the same way.
            if (!ledgerRes.IsSuccess || ledgerRes.Data == null)
            {
                apiResult.IsFailed(ErrorCode.ERROR_QUERY_LEDGER);   //查询巡视点失败
                return apiResult;
            }

            // 判断巡视点是否存在
            if (!ledgerRes.Data.InspectionPointList.Exists(a => string.Equals(a.ID, queryDate.PointID)))
            {
                // Ordinal, case-sensitive ID match against the ledger's InspectionPointList.
                apiResult.IsFailed(ErrorCode.ERROR_INSPECTION_NO_POINT); //巡视点不存在 
                return apiResult;
            }

            // 查询台账日常数据
            PointInspectDataViewDTO inspectData = new QueryLocalLedgerDailyService().GetPointInspectData(
                new LedgerID(queryDate.LedgerID),
                new PointID(queryDate.PointID),
                new QueryTime(startTime, endTime));

            // The view DTO goes straight to the converter, which shapes it into the list of
            // DailyInspectDataInfoModel returned to the client.
            apiResult.IsSuccess(inspectData.ToDailyInspectDataInfoModel());

            return apiResult;
        }

        /// <summary>
        /// 查询台账日常的详情
        /// </summary>
        /// <param name="dailyIDModel"></param>
        /// <returns></returns>
        [Route("detail")]
        [HttpPost]
        public ApiResult<DailyItemInfoModel> Detail(DailyIDModel dailyIDModel)
        {
            ApiResult<DailyItemInfoModel> apiResult = new ApiResult<DailyItemInfoModel>();

            // Detail needs DailyID as well, because it returns exactly one record.
            if (dailyIDModel == null || string.IsNullOrEmpty(dailyIDModel.LedgerID) 
                || string.IsNullOrEmpty(dailyIDModel.PointID) || string.IsNullOrEmpty(dailyIDModel.DailyID))
            {
                apiResult.IsFailed(ErrorCode.ERROR_PARAM); //参数错误
                return apiResult;
            }

            // 查询台账数据
            AppServiceResult<LedgerDTO> ledgerRes = new QueryLocalLedgerService().GetLedger(
                new LedgerID(dailyIDModel.LedgerID));

            if (!ledgerRes.IsSuccess || ledgerRes.Data == null)
            {
                apiResult.IsFailed(ErrorCode.ERROR_QUERY_LEDGER);   //查询巡视点失败
                return apiResult;
            }

            // 检查巡视点
            InspectionPointDTO iPointDto = ledgerRes.Data.InspectionPointList.Find(a => string.Equals(a.ID, dailyIDModel.PointID));

            // Find is used here instead of Exists because the point's Template is passed to the
            // converter below.
            if (iPointDto == null)
            {
                apiResult.IsFailed(ErrorCode.ERROR_INSPECTION_NO_POINT);    //巡视点不存在
                return apiResult;
            }

            // 查询台账日常数据并检查巡视数据
            var inspectDto = new QueryLocalLedgerDailyService().GetPointInspectData(
                new LedgerID(dailyIDModel.LedgerID),
                new PointID(dailyIDModel.PointID)).InspectDataList.Find(a => string.Equals(a.ID, dailyIDModel.DailyID));

            // The record is looked up by ordinal match on DailyID among all of the point's
            // inspection data.
            if (inspectDto == null)
            {
                apiResult.IsFailed(ErrorCode.ERROR_INSPECTION_QUERY);    //巡视数据为空
                return apiResult;
            }

            // The response merges three sources: the request IDs, IR info derived from the
            // record's IRPath, and the template of the inspection point.
            apiResult.IsSuccess(inspectDto.ToDailyItemInfoModel(dailyIDModel, inspectDto.IRPath.GetIRInfoModel(), iPointDto.Template));

            return apiResult;
        }

    }
}
