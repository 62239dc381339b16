/*
 * Handles two POST endpoints under web/daily: one deletes a single daily inspection record from a
 * local ledger, the other edits one. Both run the same chain of lookups. They check the three IDs,
 * load the ledger with QueryLocalLedgerService, and confirm that the inspection point is in the
 * ledger. They then fetch that point's inspection data and pick the record whose ID matches
 * DailyID. Only a record found this way reaches DeleteLocalLedgerDailyService or
 * SaveLedgerDailyService. Each failed step returns at once with its own error code, and each call
 * builds fresh service instances, so no state is kept between requests.
 */
using System;
using System.Linq;
using System.Web.Http;
using PelriBex.Web.WebAPI;
using PelriBex.Navitir.Types;
using PelriBex.Navitir.WebApp.Daily.Converter;
using PelriBex.Navitir.WebApp.Daily.ViewModel;
using PelriBex.Navitir.WebApp.Result;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using AttributeUtil = PelriBex.Navitir.WebApp.Utils.AttributeUtil;

namespace PelriBex.Navitir.WebApp.Daily
{
    /// <summary>
    /// 编辑本地ledger日常数据
    /// </summary>
    [ApiAuth]
    [RoutePrefix("web/daily")]
    public class EditDailyController : ApiController
    {
        /// <summary>
        /// 删除日常
        /// </summary>
        /// <param name="dailyIDModel"></param>
        /// <returns></returns>
        [Route("delete")]
        [HttpPost]
        public ApiResult<DailyItemInfoModel> Delete(DailyIDModel dailyIDModel)
        {
            ApiResult<DailyItemInfoModel> apiResult = new ApiResult<DailyItemInfoModel>();

            // A null body and an empty or missing ID fail alike. All three IDs are needed, because
            // each later lookup narrows by one of them.
            if (dailyIDModel == null || string.IsNullOrEmpty(dailyIDModel.LedgerID)
                || string.IsNullOrEmpty(dailyIDModel.PointID) || string.IsNullOrEmpty(dailyIDModel.DailyID))
            {
                apiResult.IsFailed(ErrorCode.ERROR_PARAM); //参数错误
                return apiResult;
            }

            QueryLocalLedgerService queryLedgerService = new QueryLocalLedgerService();
            // The ledger is loaded only to check that the point exists. A failed call and a
            // success with null Data both map to ERROR_QUERY_LEDGER.
            AppServiceResult<LedgerDTO> ledRes = queryLedgerService.GetLedger(new LedgerID(dailyIDModel.LedgerID));

            if (!ledRes.IsSuccess || ledRes.Data == null)
            {
                apiResult.IsFailed(ErrorCode.ERROR_QUERY_LEDGER); //查询台账失败
                return apiResult;
            }

            // string.Equals is ordinal and case-sensitive, so a point ID that differs only in
            // letter case counts as missing.
            if (!ledRes.Data.InspectionPointList.Exists(a => string.Equals(a.ID, dailyIDModel.PointID)))
            {
                apiResult.IsFailed(ErrorCode.ERROR_INSPECTION_NO_POINT); //巡视点不存在
                return apiResult;
            }

            // 查询日常数据
            var inspectionDTO = new QueryLocalLedgerDailyService().GetPointInspectData(
                new LedgerID(dailyIDModel.LedgerID),
                new PointID(dailyIDModel.PointID)).InspectDataList.Find(a => string.Equals(a.ID, dailyIDModel.DailyID));

            // Find returns null when no record under this ledger and point has the given DailyID.
            // This overload of GetPointInspectData is called without a QueryTime argument.
            if (inspectionDTO == null)
            {
                apiResult.IsFailed(ErrorCode.ERROR_INSPECTION_QUERY); //日常数据不存在
                return apiResult;
            }

            DeleteLocalLedgerDailyService deleteSvr = new DeleteLocalLedgerDailyService();
            AppServiceResult deleRes = deleteSvr.Delete(inspectionDTO);

            // On failure the service's own Message is passed to the client instead of an
            // ErrorCode.
            if (!deleRes.IsSuccess)
            {
                //删除日常数据失败
                apiResult.IsFailed(deleRes.Message);
                return apiResult;
            }

            apiResult.IsSuccess();
           
            // Message is set after IsSuccess(), so the description of SUCCESS_DELETE_INSPECTION
            // replaces anything left there. No Data is attached, even though the result type is
            // generic.
            apiResult.Message = AttributeUtil.GetDescription(ErrorCode.SUCCESS_DELETE_INSPECTION); //删除成功！

            return apiResult;
        }

        /// <summary>
        /// 更新日常数据
        /// </summary>
        /// <param name="updateDailyInfo"></param>
        /// <returns></returns>
        [Route("update")]
        [HttpPost]
        public ApiResult Update(UpdateDailyInfoModel updateDailyInfo)
        {
            ApiResult apiResult = new ApiResult();

            // Update also needs a non-empty rois list. A list with zero entries is rejected with
            // the same ERROR_PARAM as a missing list.
            if (updateDailyInfo == null || string.IsNullOrEmpty(updateDailyInfo.LedgerID) || string.IsNullOrEmpty(updateDailyInfo.PointID)
                || string.IsNullOrEmpty(updateDailyInfo.DailyID) || updateDailyInfo.UpdateDailyTargetInfoList == null || updateDailyInfo.UpdateDailyTargetInfoList.Count < 1)
            {
                apiResult.IsFailed(ErrorCode.ERROR_PARAM); //参数错误
                return apiResult;
            }

            QueryLocalLedgerService queryLedgerService = new QueryLocalLedgerService();
            AppServiceResult<LedgerDTO> ledRes = queryLedgerService.GetLedger(new LedgerID(updateDailyInfo.LedgerID));

            if (!ledRes.IsSuccess || ledRes.Data == null)
            {
                apiResult.IsFailed(ErrorCode.ERROR_QUERY_LEDGER); //查询台账失败
                return apiResult;
            }

            // The ledger is kept in a local variable because UpdateItemData needs it along with
            // the edited record.
            LedgerDTO ledger = ledRes.Data;

            if (!ledger.InspectionPointList.Exists(a => string.Equals(a.ID, updateDailyInfo.PointID)))
            {
                apiResult.IsFailed(ErrorCode.ERROR_INSPECTION_NO_POINT); //巡视点不存在
                return apiResult;
            }

            // 查询日常数据
            var inspectionDTO = new QueryLocalLedgerDailyService().GetPointInspectData(
                new LedgerID(updateDailyInfo.LedgerID),
                new PointID(updateDailyInfo.PointID)).InspectDataList.Find(a => string.Equals(a.ID, updateDailyInfo.DailyID));

            if (inspectionDTO == null)
            {
                apiResult.IsFailed(ErrorCode.ERROR_INSPECTION_QUERY); //日常数据不存在
                return apiResult;
            }

            // The request values are applied to the fetched DTO before saving, so UpdateItemData
            // receives the record in its edited form.
            inspectionDTO.UpdateInspectDataDTO(updateDailyInfo);

            SaveLedgerDailyService SaveSvr = new SaveLedgerDailyService();

            var inspRes = SaveSvr.UpdateItemData(ledger, inspectionDTO);
            // As in Delete, a failed save reports the service's Message rather than a fixed error
            // code.
            if (!inspRes.IsSuccess)
            {
                //更新日常数据失败
                apiResult.IsFailed(inspRes.Message);
                return apiResult;
            }

            apiResult.IsSuccess();
            
            // Set after IsSuccess(), so the description of SUCCESS_UPDATE is the message the
            // client gets.
            apiResult.Message = AttributeUtil.GetDescription(ErrorCode.SUCCESS_UPDATE);    //更新成功

            return apiResult;
        }
    }
}
