/*
 * Serves read-only ledger queries for a single device: the list of its ledgers, one ledger's
 * detail, and the infrared template configured on an inspection point. Each action checks its
 * request fields first and answers InvalidParam before calling any service. It then wraps the
 * request strings into the typed DeviceID and LedgerID values the services take and converts the
 * returned DTOs for the web layer. The template query makes two service calls: it first loads the
 * ledger to confirm the point belongs to it, then fetches that point's template.
 */
using PelriBex.Navitir.Types;
using PelriBex.Navitir.WebApp.Device.Device.ViewModel;
using PelriBex.Navitir.WebApp.Device.Ledger.ViewModel;
using PelriBex.Navitir.WebApp.IR;
using PelriBex.Navitir.WebApp.Ledger.Converter;
using PelriBex.Navitir.WebApp.Ledger.ViewModel;
using PelriBex.Navitir.WebApp.Result;
using LedgerInfoModel = PelriBex.Navitir.WebApp.Device.Ledger.ViewModel.LedgerInfoModel;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using System.Collections.Generic;
using System.Web.Http;

namespace PelriBex.Navitir.WebApp.Device.Ledger
{
    [ApiAuth]
    [RoutePrefix("web/device/ledger")]
    public class QueryDeviceLedgerController : ApiController
    {
        /// <summary>
        /// 查询设备台账列表
        /// </summary>
        /// <param name="deviceSerialModel">设备序列号</param>
        /// <returns></returns>
        [Route("list")]
        [HttpPost]
        public ApiResult<List<LedgerInfoModel>> QueryList(DeviceSerialNumberModel deviceSerialModel)
        {
            ApiResult<List<LedgerInfoModel>> ret = new ApiResult<List<LedgerInfoModel>>();
            // A null body and an empty serial number are handled alike, and both stop the call
            // before any ledger lookup.
            if (deviceSerialModel == null || string.IsNullOrEmpty(deviceSerialModel.SerialNumber))
            {
                ret.IsFailed(PelriBex.Navitir.WebApp.Result.ResultCode.InvalidParam);
            }
            else
            {
                AppServiceResult<List<LedgerInfoDTO>> ledgerList = new QueryDeviceLedgerService().QueryLedgerInfo(new DeviceID(deviceSerialModel.SerialNumber));
                if (ledgerList.IsSuccess)
                {
                    // The converted list must contain the Device.Ledger.ViewModel LedgerInfoModel
                    // selected by the alias above, because that is the element type ret was
                    // declared with.
                    List<LedgerInfoModel> ledgerModelList = Converter.LedgerConvert.ToLedgerInfoModelList(ledgerList.Data);
                    ret.IsSuccess(ledgerModelList);
                }
            }
            return ret;
        }

        /// <summary>
        /// 查询台账详情
        /// </summary>
        /// <param name="ledgerID">台账编号</param>
        /// <returns></returns>
        [Route("detail")]
        [HttpPost]
        public ApiResult<LedgerModel> QueryLedger(ViewModel.LedgerID ledgerID)
        {
            ApiResult<LedgerModel> ret = new ApiResult<LedgerModel>();
            // Both the ledger ID and the device serial are required, because the ledger is looked
            // up on that specific device.
            if (ledgerID == null || string.IsNullOrEmpty(ledgerID.ID) || string.IsNullOrEmpty(ledgerID.SerialNumber))
            {
                ret.IsFailed(PelriBex.Navitir.WebApp.Result.ResultCode.InvalidParam);
                return ret;
            }
            AppServiceResult<LedgerDTO> _ledger = new QueryDeviceLedgerService().GetLedger(new Types.LedgerID(ledgerID.ID), new PelriBex.Navitir.Types.DeviceID(ledgerID.SerialNumber));
            if (_ledger.IsSuccess)
            {
                LedgerModel ret_lm = LedgerConvert.ToLedgerModel(_ledger.Data);
                ret.IsSuccess(ret_lm);
                return ret;
            }
            else
            {
                // Any failure from GetLedger is reported as ledger-not-found, and the service's
                // own message is not passed on.
                ret.IsFailed(PelriBex.Navitir.WebApp.Result.ResultCode.NavitirAppLedgerNotFound);
                return ret;
            }
        }

        /// <summary>
        /// 查询巡检点红外配置信息
        /// </summary>
        /// <param name="inspectPointID"></param>
        /// <returns></returns>
        [Route("point/template/info")]
        [HttpPost]
        public ApiResult<TemplateInfoModel> QueryLedgerTemplateInfo(ViewModel.InspectPointID inspectPointID)
        {
            ApiResult<TemplateInfoModel> ret = new ApiResult<TemplateInfoModel>();
            // All three identifiers are needed. The ledger ID and serial load the ledger, and the
            // point ID finds the point within it.
            if (inspectPointID == null || string.IsNullOrEmpty(inspectPointID.LedgerID) || string.IsNullOrEmpty(inspectPointID.PointID) || string.IsNullOrEmpty(inspectPointID.SerialNumber))
            {
                ret.IsFailed(PelriBex.Navitir.WebApp.Result.ResultCode.InvalidParam);
                return ret;
            }
            AppServiceResult<LedgerDTO> ledgerResult = new QueryDeviceLedgerService().GetLedger(new Types.LedgerID(inspectPointID.LedgerID), new DeviceID(inspectPointID.SerialNumber));
            // A success that carries null Data is treated the same as a failure, because the point
            // check below reads Data.
            if (!ledgerResult.IsSuccess || ledgerResult.Data == null)
            {
                ret.IsFailed(PelriBex.Navitir.WebApp.Result.ResultCode.NavitirAppLedgerNotFound);
                return ret;
            }
            #region 判断巡检点是否存在
            // Point IDs are compared with ordinal, case-sensitive string.Equals, so a template is
            // fetched only for a point listed in this ledger's inspection points.
            if (!ledgerResult.Data.InspectionPointList.Exists(a => string.Equals(a.ID, inspectPointID.PointID)))
            {
                ret.IsFailed(PelriBex.Navitir.WebApp.Result.ResultCode.NavitirAppInspectPointNotFound);
                return ret;
            }
            #endregion
            AppServiceResult<PointTemplateDTO> pointTemplateResult = new QueryDeviceLedgerService().GetPointTemplate(new PointTemplateRequest(inspectPointID.LedgerID, inspectPointID.PointID), new DeviceID(inspectPointID.SerialNumber));
            if (pointTemplateResult.IsSuccess)
            {
                // This InspectPointID is the WebApp.Ledger.ViewModel type, which is distinct from
                // the request type. It carries only the ledger and point IDs, not the serial
                // number.
                var inspectPoint = new WebApp.Ledger.ViewModel.InspectPointID() { LedgerID = inspectPointID.LedgerID, PointID = inspectPointID.PointID };
                // IRInfoModelUtil builds the infrared info from the template's IRPath, and the
                // converter combines it with the template data and the point identifiers.
                TemplateInfoModel ret_lm = LedgerConvert.ToTemplateModel(pointTemplateResult.Data, inspectPoint, IRInfoModelUtil.GetIRInfoModel(pointTemplateResult.Data.IRPath));
                ret.IsSuccess(ret_lm);
            }
            return ret;
        }
    }
}
