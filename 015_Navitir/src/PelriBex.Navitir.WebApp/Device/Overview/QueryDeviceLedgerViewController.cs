/*
 * Reports inspection statistics for a device's ledgers over an optional date range, through two
 * POST endpoints under web/device/ledger. Both check the request, then turn the optional start and
 * end strings into a DateTime range that stays open on any side left empty. They pass a ledger ID,
 * that range and the device serial number to QueryDeviceStatisticsService. The overview endpoint
 * first lists the device's ledgers through QueryDeviceLedgerService and collects statistics for
 * each one. The detail endpoint queries the single ledger named in the request. LedgerConvert
 * shapes the results into view models wrapped in ApiResult.
 */
using PelriBex.Navitir.Types;
using PelriBex.Navitir.WebApp.Device.Overview.ViewModel;
using PelriBex.Navitir.WebApp.Overview.Converter;
using PelriBex.Navitir.WebApp.Overview.ViewModel;
using PelriBex.Navitir.WebApp.Result;
using QueryDateModel = PelriBex.Navitir.WebApp.Device.Overview.ViewModel.QueryDateModel;
using QueryLedgerDateModel = PelriBex.Navitir.WebApp.Device.Overview.ViewModel.QueryLedgerDateModel;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Statistics.DTO;
using System;
using System.Collections.Generic;
using System.Web.Http;

namespace PelriBex.Navitir.WebApp.Device.Overview
{
    [ApiAuth]
    [RoutePrefix("web/device/ledger")]
    public class QueryDeviceLedgerViewController : ApiController
    {
        /// <summary>
        /// 查询总览视图
        /// </summary>
        /// <returns></returns>
        [Route("overview")]
        [HttpPost]
        public ApiResult<LedgerOverViewModel> QueryLedgerView(QueryDateModel queryDate)
        {
            // MinValue and MaxValue stand for no bound, so a request without dates covers all
            // recorded time.
            DateTime startDate = DateTime.MinValue;
            DateTime endDate = DateTime.MaxValue;

            ApiResult<LedgerOverViewModel> ret = new ApiResult<LedgerOverViewModel>();

            // A missing body or serial number fails here before any service is called.
            if (queryDate == null || string.IsNullOrEmpty(queryDate.SerialNumber))
            {
                ret.IsFailed(PelriBex.Navitir.WebApp.Result.ResultCode.InvalidParam);
                return ret;
            }
            else if (queryDate != null)
            {
                // An empty start string keeps MinValue, while text that does not parse ends the
                // request with a failure code.
                if (!string.IsNullOrEmpty(queryDate.StartDate) && !DateTime.TryParse(queryDate.StartDate, out startDate))
                {
                    ret.IsFailed(PelriBex.Navitir.WebApp.Result.ResultCode.NavitirAppLedgerInvalidStartDate);
                    return ret;
                }
                if (!string.IsNullOrEmpty(queryDate.EndDate))
                {
                    // After a successful parse the end moves forward one whole day, so a bare day
                    // parsed as midnight becomes the following midnight and the named day is fully
                    // included; a value that carries a time of day also moves a full day.
                    if (!DateTime.TryParse(queryDate.EndDate, out endDate))
                    {
                        ret.IsFailed(PelriBex.Navitir.WebApp.Result.ResultCode.NavitirAppLedgerInvalidStartDate);
                        return ret;
                    }
                    //兼容处理：json endDate 为不含 hour,minute,second 的形式，为json配置有误，这里进行判断，如果结束时间为endDate,需要自动补充 hour,minute,second
                    endDate = endDate.AddDays(1);
                }
            }

            // If the ledger lookup fails, the statistics loop is skipped and the endpoint still
            // answers with success over an empty list.
            AppServiceResult<List<LedgerDTO>> pList = new QueryDeviceLedgerService().QueryLedger(new DeviceID(queryDate.SerialNumber));
            List<LedgerInspectionStatisticsDTO> dtoList = new List<LedgerInspectionStatisticsDTO>();
            QueryDeviceStatisticsService service = new QueryDeviceStatisticsService();
            if (pList.IsSuccess)
            {
                pList.Data.ForEach(ledgerDTO =>
                {
                    AppServiceResult<LedgerInspectionStatisticsDTO> dto = service.GetLedgerInspectionStatistics(new LedgerID(ledgerDTO.ID), new QueryTime(startDate, endDate), new DeviceID(queryDate.SerialNumber));
                    // A ledger whose statistics call fails is left out without an error, so the
                    // overview can hold fewer entries than the device has ledgers.
                    if (dto.IsSuccess)
                    {
                        dtoList.Add(dto.Data);
                    }
                });
            }
            // This endpoint never reports a service failure, only the converted list, which may be
            // empty.
            ret.IsSuccess(LedgerConvert.ToLedgerOverViewModel(dtoList));
            return ret;
        }


        /// <summary>
        /// 查询总览详细列表
        /// </summary>
        /// <param name="queryLedgerDate"></param>
        /// <returns></returns>
        [Route("overview/detail")]
        [HttpPost]
        public ApiResult<LedgerInspectPointInfoModel> QueryLedger(QueryLedgerDateModel queryLedgerDate)
        {
            // Same open-range defaults as the overview endpoint.
            System.DateTime startDate = System.DateTime.MinValue;
            System.DateTime endDate = System.DateTime.MaxValue;

            ApiResult<LedgerInspectPointInfoModel> ret = new ApiResult<LedgerInspectPointInfoModel>();
            // The detail view needs both a ledger ID and the device serial number.
            if (queryLedgerDate == null || string.IsNullOrEmpty(queryLedgerDate.LedgerID) || string.IsNullOrEmpty(queryLedgerDate.SerialNumber))
            {
                ret.IsFailed(PelriBex.Navitir.WebApp.Result.ResultCode.InvalidParam);
                return ret;
            }
            if (!string.IsNullOrEmpty(queryLedgerDate.StartDate) && !DateTime.TryParse(queryLedgerDate.StartDate, out startDate))
            {
                ret.IsFailed(PelriBex.Navitir.WebApp.Result.ResultCode.NavitirAppLedgerInvalidStartDate);
                return ret;
            }
            if (!string.IsNullOrEmpty(queryLedgerDate.EndDate))
            {
                // The same one-day shift as in the overview endpoint applies here.
                if (!DateTime.TryParse(queryLedgerDate.EndDate, out endDate))
                {
                    ret.IsFailed(PelriBex.Navitir.WebApp.Result.ResultCode.NavitirAppLedgerInvalidStartDate);
                    return ret;
                }
                //兼容处理：json endDate 为不含 hour,minute,second 的形式，为json配置有误，这里进行判断，如果结束时间为endDate,需要自动补充 hour,minute,second
                endDate = endDate.AddDays(1);
            }
            // Only the one ledger named in the request is queried, and the result is not checked
            // against the device's ledger list.
            AppServiceResult<LedgerInspectionStatisticsDTO> p = new QueryDeviceStatisticsService().GetLedgerInspectionStatistics(new LedgerID(queryLedgerDate.LedgerID), new QueryTime(startDate, endDate), new DeviceID(queryLedgerDate.SerialNumber));
            if (p.IsSuccess)
            {
                ret.IsSuccess(LedgerConvert.ToLedgerInspectPointInfoModel(p.Data));
            }
            else
            {
                // Unlike the overview endpoint, a statistics failure reaches the caller with the
                // service's own message.
                ret.IsFailed(p.Message);
            }
            return ret;
        }
    }
}
