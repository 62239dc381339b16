/*
 * Handles two read-only POST endpoints under web/device/daily that read daily inspection data for
 * a ledger tied to a device. The device is named by its serial number. The flow matches the local
 * query controller, except that each service call also carries a DeviceID. Results from
 * QueryDeviceLedgerDailyService arrive wrapped in AppServiceResult and are checked before their
 * Data is used. Detail makes an extra GetInspectData call with the found record. It then copies
 * the IDs into a DailyIDModel so that the converter shared with the local Detail endpoint can
 * build the response.
 */
using PelriBex.Web.WebAPI;
using PelriBex.Navitir.Types;
using PelriBex.Navitir.WebApp.Daily.Converter;
using PelriBex.Navitir.WebApp.Device.Overview.ViewModel;
using PelriBex.Navitir.WebApp.Result;
using PelriBex.Navitir.WebApp.Device.Daily.ViewModel;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Device.Service;
using System;
using System.Collections.Generic;
using System.Web.Http;
using PelriBex.Navitir.WebApp.Daily.ViewModel;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.Navitir.WebApp.IR;
using AttributeUtil = PelriBex.Navitir.WebApp.Utils.AttributeUtil;

namespace PelriBex.Navitir.WebApp.Device.Daily
{
    /// <summary>
    /// 查询服务端日常数据
    /// </summary>
    [ApiAuth]
    [RoutePrefix("web/device/daily")]
    public class QueryDeviceDailyController :  ApiController
    {
        /// <summary>
        /// 查询设备台账日常数据
        /// </summary>
        /// <param name="queryDate"></param>
        /// <returns></returns>
        [Route("query")]
        [HttpPost]
        public ApiResult<List<DailyInspectDataInfoModel>> Query(QueryLedgerTargetDateModel queryDate)
        {
            ApiResult<List<DailyInspectDataInfoModel>> apiResult = new ApiResult<List<DailyInspectDataInfoModel>>();

            // SerialNumber is required on top of the ledger and point IDs, because it becomes the
            // DeviceID for every service call below.
            if (queryDate == null || string.IsNullOrEmpty(queryDate.LedgerID) ||
                string.IsNullOrEmpty(queryDate.PointID) || string.IsNullOrEmpty(queryDate.SerialNumber))
            {
                apiResult.IsFailed(ErrorCode.ERROR_PARAM); //参数错误
                return apiResult;
            }

            // A missing bound stays at MinValue or MaxValue, so the query range is open on that
            // side.
            DateTime startTime = DateTime.MinValue;
            DateTime endTime = DateTime.MaxValue;

            if (!string.IsNullOrEmpty(queryDate.StartDate))
            {
                // Parsing follows the current culture. A StartDate that is present but unparsable
                // fails the whole request.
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
                    // This makes the end date inclusive. Midnight of day D becomes midnight of
                    // D+1, so records from all of D are kept.
                    endTime = endTime.AddDays(1); //包含结束时间
                }
            }

            // 查询设备台账数据
            AppServiceResult<LedgerDTO> ledgerRes = new QueryDeviceLedgerService().GetLedger(
                new LedgerID(queryDate.LedgerID),
                new DeviceID(queryDate.SerialNumber));

            // The ledger is read with the serial number as well. Either a failed call or a null
            // Data yields ERROR_QUERY_LEDGER.
            if (!ledgerRes.IsSuccess || ledgerRes.Data == null)
            {
                apiResult.IsFailed(ErrorCode.ERROR_QUERY_LEDGER);   //查询巡视点失败
                return apiResult;
            }

            // 判断巡视点是否存在
            if (!ledgerRes.Data.InspectionPointList.Exists(a => string.Equals(a.ID, queryDate.PointID)))
            {
                // Reached when no point in the ledger has an ID that equals PointID under an
                // ordinal, case-sensitive comparison.
                apiResult.IsFailed(ErrorCode.ERROR_INSPECTION_NO_POINT); //巡视点不存在 
                return apiResult;
            }

            // 查询设备台账日常数据
            AppServiceResult<PointInspectDataViewDTO> inspectRes = new QueryDeviceLedgerDailyService().GetPointInspectData(
                new LedgerID(queryDate.LedgerID),
                new PointID(queryDate.PointID),
                new QueryTime(startTime, endTime),
                new DeviceID(queryDate.SerialNumber));

            // This service returns a wrapped result, so a failure is caught here before
            // inspectRes.Data is read.
            if (!inspectRes.IsSuccess)
            {
                apiResult.IsFailed(ErrorCode.ERROR_INSPECTION_QUERY);  //查询巡视标准作业数据出错
                return apiResult;
            }

            // The converter turns the view DTO into the list of DailyInspectDataInfoModel.
            apiResult.IsSuccess(inspectRes.Data.ToDailyInspectDataInfoModel());

            return apiResult;
        }

        /// <summary>
        /// 查询设备日常的详情
        /// </summary>
        /// <param name="queryDailyIDModel"></param>
        /// <returns></returns>
        [Route("detail")]
        [HttpPost]
        public ApiResult<DailyItemInfoModel> Detail(QueryDailyIDModel queryDailyIDModel)
        {
            ApiResult<DailyItemInfoModel> apiResult = new ApiResult<DailyItemInfoModel>();

            // All four fields are required: the serial number for the device, and the three IDs to
            // locate the single record.
            if (queryDailyIDModel == null || string.IsNullOrEmpty(queryDailyIDModel.LedgerID) ||
                string.IsNullOrEmpty(queryDailyIDModel.PointID) || string.IsNullOrEmpty(queryDailyIDModel.DailyID) ||
                string.IsNullOrEmpty(queryDailyIDModel.SerialNumber))
            {
                apiResult.IsFailed(ErrorCode.ERROR_PARAM); //参数错误
                return apiResult;
            }

            // 查询设备台账数据
            AppServiceResult<LedgerDTO> ledgerRes = new QueryDeviceLedgerService().GetLedger(
                new LedgerID(queryDailyIDModel.LedgerID),
                new DeviceID(queryDailyIDModel.SerialNumber));

            if (!ledgerRes.IsSuccess || ledgerRes.Data == null)
            {
                apiResult.IsFailed(ErrorCode.ERROR_QUERY_LEDGER);   //查询巡视点失败
                return apiResult;
            }

            // 检查巡视点
            InspectionPointDTO iPointDto = ledgerRes.Data.InspectionPointList.Find(a => string.Equals(a.ID, queryDailyIDModel.PointID));

            // The point DTO is kept, not just checked for existence, because its Template is
            // needed for the response.
            if (iPointDto == null)
            {
                apiResult.IsFailed(ErrorCode.ERROR_INSPECTION_NO_POINT);    //巡视点不存在
                return apiResult;
            }

            // 查询服务端数据
            AppServiceResult<PointInspectDataViewDTO> inspectRes = new QueryDeviceLedgerDailyService().GetPointInspectData(
                new LedgerID(queryDailyIDModel.LedgerID),
                new PointID(queryDailyIDModel.PointID),
                new DeviceID(queryDailyIDModel.SerialNumber));

            // This overload is called without a QueryTime, and a failure is reported as
            // ERROR_INSPECTION_QUERY.
            if (!inspectRes.IsSuccess)
            {
                apiResult.IsFailed(ErrorCode.ERROR_INSPECTION_QUERY);  //查询巡视标准作业数据出错
                return apiResult;
            }

            // 检查巡视数据
            InspectDataDTO inspectDto = inspectRes.Data.InspectDataList.Find(a => string.Equals(a.ID, queryDailyIDModel.DailyID));

            // The same error code covers a failed service call and a DailyID that matches no
            // record, so the client cannot tell them apart.
            if (inspectDto == null)
            {
                apiResult.IsFailed(ErrorCode.ERROR_INSPECTION_QUERY);    //巡视数据为空
                return apiResult;
            }

            // 查询系统端数据
            new QueryDeviceLedgerDailyService().GetInspectData(
                new LedgerID(queryDailyIDModel.LedgerID),
                inspectDto,
                new DeviceID(queryDailyIDModel.SerialNumber));

            // The previous statement's return value is discarded, so whatever GetInspectData
            // contributes reaches the response only through inspectDto. The IDs are then copied
            // into a DailyIDModel because ToDailyItemInfoModel takes that type. SerialNumber is
            // not carried over.
            DailyIDModel dailyIDModel = new DailyIDModel();
            dailyIDModel.LedgerID = queryDailyIDModel.LedgerID;
            dailyIDModel.PointID = queryDailyIDModel.PointID;
            dailyIDModel.DailyID = queryDailyIDModel.DailyID;

            // The response is built as in the local Detail endpoint, from the request IDs, the IR
            // info from IRPath and the point's template.
            apiResult.IsSuccess(inspectDto.ToDailyItemInfoModel(dailyIDModel, inspectDto.IRPath.GetIRInfoModel(), iPointDto.Template));

            return apiResult;
        }
    }
}
