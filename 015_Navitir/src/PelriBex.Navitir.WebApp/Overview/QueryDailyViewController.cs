/*
 * Two POST endpoints return daily views of a ledger. Each one checks the request, turns the
 * optional start and end dates into a time range, and confirms that the ledger exists through
 * QueryLocalLedgerService. It then reads from QueryLocalLedgerDailyService and builds the response
 * with LedgerConvert. Every failure sets an ApiCode on the ApiResult and returns at once. The
 * overview endpoint also narrows the ledger's inspection points by location name, or by location
 * plus device name, before converting.
 */
using PelriBex.Navitir.Types;
using PelriBex.Navitir.TypeConverter;
using PelriBex.Navitir.WebApp.Result;
using PelriBex.Navitir.WebApp.Utils;
using PelriBex.Navitir.WebApp.Overview.Converter;
using PelriBex.Navitir.WebApp.Overview.ViewModel;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Ledger;
using System;
using System.Collections.Generic;
using System.Web.Http;

namespace PelriBex.Navitir.WebApp.Overview
{
    /// <summary>
    /// Daily view controller.
    /// </summary>
    [ApiAuth]
    [RoutePrefix("web/ledger/daily")]
    public class QueryDailyViewController : ApiController
    {
        /// <summary>
        /// 获取台账每日视图
        /// </summary>
        /// <returns>The ledger view.</returns>
        /// <param name="queryLedgerDate">查询台账每日视图内容对象.</param>
        [Route("overview")]
        [HttpPost]
        public ApiResult<DailyLedgerInfoModel> QueryLedgerView(QueryLedgerDailyDateModel queryLedgerDate)
        {
            var result = new ApiResult<DailyLedgerInfoModel>();

            // A null body or an empty LedgerID is rejected with Request_Parm_Error before any date
            // parsing or service call.
            if (queryLedgerDate == null || string.IsNullOrEmpty(queryLedgerDate.LedgerID))
            {
                result.IsFailed(ApiCode.Request_Parm_Error);
                return result;
            }

            // A missing start or end date leaves that side of the range open at MinValue or
            // MaxValue, so with no dates at all the whole history is queried.
            var minTime = DateTime.MinValue;
            var maxTime = DateTime.MaxValue;
            if (!string.IsNullOrEmpty(queryLedgerDate.StartDate)
                && !DateTime.TryParse(queryLedgerDate.StartDate, out minTime))
            {
                result.IsFailed(ApiCode.DateFormat_Error);
                return result;
            }

            // The day is added only inside this branch, after a successful parse, so MaxValue
            // itself is never incremented (AddDays on it would throw).
            if (!string.IsNullOrEmpty(queryLedgerDate.EndDate))
            {
                if (!DateTime.TryParse(queryLedgerDate.EndDate, out maxTime))
                {
                    result.IsFailed(ApiCode.DateFormat_Error);
                    return result;
                }

                // 将查询时间加24小时
                maxTime = maxTime.AddDays(1);
            }

            // 查询台账
            var ledgerServiceResult = new QueryLocalLedgerService().GetLedger(new Types.LedgerID(queryLedgerDate.LedgerID));
            // A failed service call and a successful call with no data are both reported as
            // Ledger_Site_NotExist.
            if (!ledgerServiceResult.IsSuccess || ledgerServiceResult.Data == null)
            {
                result.IsFailed(ApiCode.Ledger_Site_NotExist);
                return result;
            }
            var ledgerDTO = ledgerServiceResult.Data;

            // 查询数据
            var LedgerDailyViewDTO = new QueryLocalLedgerDailyService().GetLedgerDailyView(new LedgerID(queryLedgerDate.LedgerID), new QueryTime(minTime, maxTime));

            // This list holds the inspection points passed to the converter; whichever branch
            // below runs decides its contents.
            var inspectFilterList = new List<NORVAVAN.PdmIR.Application.Ledger.DTO.InspectionPointDTO>();

            // 判断筛选条件
            if (!string.IsNullOrEmpty(queryLedgerDate.Location) && !string.IsNullOrEmpty(queryLedgerDate.Device))
            {
                // 按区域+设备进行筛选
                var locationDTO = ledgerDTO.LocationList.Find(a => string.Equals(a.Name, queryLedgerDate.Location));
                // The device must have the requested name and belong to the matched location. If
                // no location matched, the predicate is false for every device, so deviceDTO stays
                // null. Both lookups use ordinal, case-sensitive Find, which takes the first
                // match.
                var deviceDTO = ledgerDTO.DeviceList.Find(a => locationDTO != null && string.Equals(a.Name, queryLedgerDate.Device) && string.Equals(a.LocationID, locationDTO.ID));
                if (deviceDTO != null)
                {
                    // All inspection points attached to the matched device are added; an unmatched
                    // device leaves the list empty.
                    inspectFilterList.AddRange(ledgerDTO.InspectionPointList.FindAll(a => string.Equals(a.DeviceID, deviceDTO.ID)));
                }
            }
            else if (!string.IsNullOrEmpty(queryLedgerDate.Location))
            {
                // 按区域进行筛选
                var locationDTO = ledgerDTO.LocationList.Find(a => string.Equals(a.Name, queryLedgerDate.Location));
                if (locationDTO != null)
                {
                    // Inspection points are matched on their own LocationID, not through their
                    // devices.
                    inspectFilterList.AddRange(ledgerDTO.InspectionPointList.FindAll(a => string.Equals(a.LocationID, locationDTO.ID)));
                }
            }
            else
            {
                // This branch also handles a request that names a device but no location: the
                // device is ignored and every inspection point is kept.
                inspectFilterList.AddRange(ledgerDTO.InspectionPointList);
            }

            // An unmatched location or device still gives a success result, with an empty point
            // list passed to the converter.
            result.IsSuccess(LedgerConvert.ToDailyLedgerInfoModel(ledgerDTO, LedgerDailyViewDTO, inspectFilterList));
            return result;
        }

        /// <summary>
        /// 查询检测点每日测温数据
        /// </summary>
        /// <returns>The target view.</returns>
        /// <param name="queryLedgerDate">查询测温数据对象.</param>
        [Route("point/overview")]
        [HttpPost]
        public ApiResult<DailyTargetInfoModel> QueryTargetView(QueryLedgerTargetDateModel queryLedgerDate)
        {
            var result = new ApiResult<DailyTargetInfoModel>();

            // A PointID is required here in addition to the LedgerID, with the same error code.
            if (queryLedgerDate == null || string.IsNullOrEmpty(queryLedgerDate.LedgerID)
                || string.IsNullOrEmpty(queryLedgerDate.PointID))
            {
                result.IsFailed(ApiCode.Request_Parm_Error);
                return result;
            }

            var minTime = DateTime.MinValue;
            var maxTime = DateTime.MaxValue;
            if (!string.IsNullOrEmpty(queryLedgerDate.StartDate)
                && !DateTime.TryParse(queryLedgerDate.StartDate, out minTime))
            {
                result.IsFailed(ApiCode.DateFormat_Error);
                return result;
            }

            if (!string.IsNullOrEmpty(queryLedgerDate.EndDate))
            {
                if (!DateTime.TryParse(queryLedgerDate.EndDate, out maxTime))
                {
                    result.IsFailed(ApiCode.DateFormat_Error);
                    return result;
                }

                // 将查询时间加24小时
                maxTime = maxTime.AddDays(1);
            }

            // 查询台账
            var ledgerServiceResult = new QueryLocalLedgerService().GetLedger(new Types.LedgerID(queryLedgerDate.LedgerID));
            // Only the ledger's existence is checked here. The point data comes from the daily
            // service below, keyed by the same ledger and point IDs.
            if (!ledgerServiceResult.IsSuccess || ledgerServiceResult.Data == null)
            {
                result.IsFailed(ApiCode.Ledger_Site_NotExist);
                return result;
            }

            // 查询检测点数据
            var pointInspectDataViewDTO = new QueryLocalLedgerDailyService().GetPointInspectData(new LedgerID(queryLedgerDate.LedgerID), new PointID(queryLedgerDate.PointID), new QueryTime(minTime, maxTime));

            // The converter gets only the point data; the ledger itself is not passed on.
            result.IsSuccess(LedgerConvert.ToDailyTargetInfoModel(pointInspectDataViewDTO));
            return result;
        }
    }
}
