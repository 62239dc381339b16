/*
 * Serves two POST endpoints under web/device/ledger/daily for a device given by serial number: one
 * builds a daily inspection view of a ledger, the other returns the collected data of one
 * inspection point. Both run the same sequence: check the required IDs, parse the optional start
 * and end dates into a query range, load the ledger through QueryDeviceLedgerService, query
 * QueryDeviceLedgerDailyService, and pass the resulting DTOs to LedgerConvert. Every failure
 * returns early with its own ApiCode. Before conversion, the ledger view narrows the ledger's
 * inspection points by location name and an optional device name.
 */
using PelriBex.Navitir.Types;
using PelriBex.Navitir.WebApp.Device.Overview.ViewModel;
using PelriBex.Navitir.WebApp.Overview.Converter;
using PelriBex.Navitir.WebApp.Overview.ViewModel;
using PelriBex.Navitir.WebApp.Result;
using QueryLedgerDailyDateModel = PelriBex.Navitir.WebApp.Device.Overview.ViewModel.QueryLedgerDailyDateModel;
using QueryLedgerTargetDateModel = PelriBex.Navitir.WebApp.Device.Overview.ViewModel.QueryLedgerTargetDateModel;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;

namespace PelriBex.Navitir.WebApp.Device.Overview
{
    /// <summary>
    /// 天巡视图
    /// </summary>
    [ApiAuth]
    [RoutePrefix("web/device/ledger/daily")]
    public class QueryDeviceDailyViewController : ApiController
    {
        /// <summary>
        /// 获取台账数据视图对象
        /// </summary>
        /// <param name="queryLedgerDate"></param>
        /// <returns></returns>
        [Route("overview")]
        [HttpPost]
        public ApiResult<DailyLedgerInfoModel> QueryLedgerView(QueryLedgerDailyDateModel queryLedgerDate)
        {
            ApiResult<DailyLedgerInfoModel> apiResult = new ApiResult<DailyLedgerInfoModel>();
            // LedgerID and SerialNumber are both required, because both are passed to the ledger
            // lookup and to the daily query. A null body or an empty value returns
            // Request_Parm_Error.
            if (queryLedgerDate == null || string.IsNullOrEmpty(queryLedgerDate.LedgerID) || string.IsNullOrEmpty(queryLedgerDate.SerialNumber))
            {
                apiResult.IsFailed(ApiCode.Request_Parm_Error);
                return apiResult;
            }
            // If no dates are sent, the range runs from DateTime.MinValue to DateTime.MaxValue, so
            // the daily query is not narrowed by date.
            DateTime startDate = DateTime.MinValue;
            DateTime endDate = DateTime.MaxValue;
            if (!string.IsNullOrEmpty(queryLedgerDate.StartDate))
            {
                // An empty StartDate keeps MinValue, but a non-empty value that does not parse
                // stops the request with DateFormat_Error.
                if (!DateTime.TryParse(queryLedgerDate.StartDate, out startDate))
                {
                    apiResult.IsFailed(ApiCode.DateFormat_Error);
                    return apiResult;
                }
            }
            if (!string.IsNullOrEmpty(queryLedgerDate.EndDate))
            {
                if (!DateTime.TryParse(queryLedgerDate.EndDate, out endDate))
                {
                    apiResult.IsFailed(ApiCode.DateFormat_Error);
                    return apiResult;
                }
                // A date-only end value parses to midnight at the start of that day. Adding one
                // day moves the bound to the next midnight, so the whole end day falls inside the
                // range; for a day D the bound becomes D+1 00:00.
                endDate = endDate.AddDays(1);
            }
            //读取台账
            var ledgerResult = new QueryDeviceLedgerService().GetLedger(new LedgerID(queryLedgerDate.LedgerID), new DeviceID(queryLedgerDate.SerialNumber));
            // A failed ledger lookup and a successful one that returns no data are handled the
            // same way, as Ledger_Site_NotExist. The ledger's location, device and point lists are
            // read later, so they must be present.
            if (!ledgerResult.IsSuccess || ledgerResult.Data == null)
            {
                apiResult.IsFailed(ApiCode.Ledger_Site_NotExist);
                return apiResult;
            }
            LedgerDTO ledgerDTO = ledgerResult.Data;
            //读取点检信息
            var ledgerDaily = new QueryDeviceLedgerDailyService().Query
                 (
                    new LedgerID(queryLedgerDate.LedgerID),
                    new QueryTime(startDate, endDate),
                 new DeviceID(queryLedgerDate.SerialNumber));
            // Only IsSuccess is checked here; a failed daily query is reported as Query_NotFind.
            if (!ledgerDaily.IsSuccess)
            {
                apiResult.IsFailed(ApiCode.Query_NotFind);
                return apiResult;
            }
            LedgerDailyViewDTO dailyViewDTO = ledgerDaily.Data;
            List<InspectionPointDTO> list = new List<InspectionPointDTO>();
            // The device filter applies only when Location is also given. A Device name sent
            // without a Location falls through to the last branch and returns every point. If the
            // location or device is not found, the list stays empty and the request still succeeds
            // with no points.
            if (!string.IsNullOrEmpty(queryLedgerDate.Location) && !string.IsNullOrEmpty(queryLedgerDate.Device))
            {
                // Names are compared with string.Equals, which is case-sensitive and exact. Find
                // returns the first match, so with duplicate location names only the first is
                // used.
                LocationDTO locationDTO = ledgerDTO.LocationList.Find(a => string.Equals(a.Name, queryLedgerDate.Location));
                // The device must match by name and also belong to the chosen location, so two
                // devices with the same name in different locations are told apart.
                DeviceDTO device = locationDTO == null ? null : ledgerDTO.DeviceList.Find(a => string.Equals(a.Name, queryLedgerDate.Device) && string.Equals(a.LocationID, locationDTO.ID));
                if (device != null)
                {
                    list.AddRange(ledgerDTO.InspectionPointList.FindAll(a => string.Equals(a.DeviceID, device.ID)));
                }
            }
            else if (!string.IsNullOrEmpty(queryLedgerDate.Location))
            {
                LocationDTO locationDTO = ledgerDTO.LocationList.Find(a => string.Equals(a.Name, queryLedgerDate.Location));
                if (locationDTO != null)
                {
                    list.AddRange(ledgerDTO.InspectionPointList.FindAll(a => string.Equals(a.LocationID, locationDTO.ID)));
                }

            }
            else
            {
                list.AddRange(ledgerDTO.InspectionPointList);
            }
            // The converter gets the full ledger, the daily data and the filtered point list
            // together.
            apiResult.IsSuccess(LedgerConvert.ToDailyLedgerInfoModel(ledgerDTO, dailyViewDTO, list));
            return apiResult;
        }
        /// <summary>
        /// 获取点检的采集数据详细信息
        /// </summary>
        /// <param name="queryLedgerDate"></param>
        /// <returns></returns>
        [Route("point/overview")]
        [HttpPost]
        public ApiResult<DailyTargetInfoModel> QueryTargetView(QueryLedgerTargetDateModel queryLedgerDate)
        {
            ApiResult<DailyTargetInfoModel> apiResult = new ApiResult<DailyTargetInfoModel>();
            // This endpoint also requires PointID, because the collected data is fetched for one
            // point only.
            if (queryLedgerDate == null || string.IsNullOrEmpty(queryLedgerDate.LedgerID) || string.IsNullOrEmpty(queryLedgerDate.PointID) || string.IsNullOrEmpty(queryLedgerDate.SerialNumber))
            {
                apiResult.IsFailed(ApiCode.Request_Parm_Error);
                return apiResult;
            }
            DateTime startDate = DateTime.MinValue;
            DateTime endDate = DateTime.MaxValue;
            if (!string.IsNullOrEmpty(queryLedgerDate.StartDate))
            {
                if (!DateTime.TryParse(queryLedgerDate.StartDate, out startDate))
                {
                    apiResult.IsFailed(ApiCode.DateFormat_Error);
                    return apiResult;
                }
            }
            if (!string.IsNullOrEmpty(queryLedgerDate.EndDate))
            {
                if (!DateTime.TryParse(queryLedgerDate.EndDate, out endDate))
                {
                    apiResult.IsFailed(ApiCode.DateFormat_Error);
                    return apiResult;
                }
                endDate = endDate.AddDays(1);
            }
            //读取台账
            var ledgerResult = new QueryDeviceLedgerService().GetLedger(new LedgerID(queryLedgerDate.LedgerID), new DeviceID(queryLedgerDate.SerialNumber));
            // The ledger is loaded only to confirm it exists for this device; its data is not used
            // later in this method.
            if (!ledgerResult.IsSuccess || ledgerResult.Data == null)
            {
                apiResult.IsFailed(ApiCode.Ledger_Site_NotExist);
                return apiResult;
            }
            //读取台账采集数据
            var ledgerDaily = new QueryDeviceLedgerDailyService().GetPointInspectData
                 (
                    new LedgerID(queryLedgerDate.LedgerID),
                    new PointID(queryLedgerDate.PointID),
                    new QueryTime(startDate, endDate),
                 new DeviceID(queryLedgerDate.SerialNumber)
                 );
            // Failure maps to Query_NotFind, the same as in the ledger view.
            if (!ledgerDaily.IsSuccess)
            {
                apiResult.IsFailed(ApiCode.Query_NotFind);
                return apiResult;
            }
            PointInspectDataViewDTO dailyViewDTO = ledgerDaily.Data;
            // The point data is converted on its own, with no ledger lookup of names.
            apiResult.IsSuccess(LedgerConvert.ToDailyTargetInfoModel(dailyViewDTO));
            return apiResult;
        }

    }
}
