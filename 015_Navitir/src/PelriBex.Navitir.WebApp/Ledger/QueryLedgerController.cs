/*
 * Serves read-only POST queries under web/ledger: the ledger list, one ledger's detail, and the
 * template of one inspect point in a stored ledger. Each action calls QueryLocalLedgerService and
 * maps the returned DTOs to view models with LedgerConvert. The template query also loads IR data
 * through IRInfoModelUtil from the template's IRPath.
 */
using PelriBex.XCloud.Infrastructure.Utils;
using PelriBex.Navitir.WebApp.Ledger.Converter;
using PelriBex.Navitir.WebApp.Ledger.ViewModel;
using PelriBex.Navitir.WebApp.Result;
using PelriBex.Navitir.WebApp.IR;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using System;
using System.Collections.Generic;
using System.Web.Http;

namespace PelriBex.Navitir.WebApp.Ledger
{
    /// <summary>
    /// 查询台账服务控制器
    /// </summary>
    [ApiAuth]
    [RoutePrefix("web/ledger")]
    public class QueryLedgerController : ApiController
    {
        /// <summary>
        /// 查询台账列表
        /// </summary>
        /// <returns></returns>
        [Route("list")]
        [HttpPost]
        public ApiResult<List<LedgerInfoModel>> QueryList()
        {
            var apiResult = new ApiResult<List<LedgerInfoModel>>();

            var queryLedgerService = new QueryLocalLedgerService();
            var queryResult = queryLedgerService.QueryLedgerInfo();
            // If the query fails, the result is returned without IsSuccess or IsFailed having been
            // called on it.
            if (queryResult.IsSuccess)
            {
                var modelList = LedgerConvert.ToLedgerInfoModelList(queryResult.Data);
                apiResult.IsSuccess(modelList);
            }
            return apiResult;
        }

        /// <summary>
        /// 根据ledgerID查询台账信息
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <returns></returns>
        [Route("detail")]
        [HttpPost]
        public ApiResult<LedgerModel> QueryLedger(LedgerID ledgerID)
        {
            var apiResult = new ApiResult<LedgerModel>();

            if (ledgerID == null || string.IsNullOrEmpty(ledgerID.ID))
            {
                apiResult.IsFailed(ApiCode.Request_Parm_Error);
                return apiResult;
            }

            var queryLedgerService = new QueryLocalLedgerService();
            var queryResult = queryLedgerService.GetLedger(new Types.LedgerID(ledgerID.ID));
            // Success alone selects the converted detail; any failed lookup maps to
            // Ledger_Site_NotExist.
            if (queryResult.IsSuccess)
            {
                var ledgerDetail = LedgerConvert.ToLedgerModel(queryResult.Data);
                apiResult.IsSuccess(ledgerDetail);
                return apiResult;
            }
            apiResult.IsFailed(ApiCode.Ledger_Site_NotExist);
            return apiResult;
        }

        /// <summary>
        /// 查询测温点模板信息。
        /// </summary>
        /// <param name="inspectPointID"></param>
        /// <returns></returns>
        [Route("point/template/info")]
        [HttpPost]
        public ApiResult<TemplateInfoModel> QueryLedgerTemplateInfo(InspectPointID inspectPointID)
        {
            var apiResult = new ApiResult<TemplateInfoModel>();

            if (inspectPointID == null || string.IsNullOrEmpty(inspectPointID.LedgerID) ||
                string.IsNullOrEmpty(inspectPointID.PointID))
            {
                apiResult.IsFailed(ApiCode.Request_Parm_Error);
                return apiResult;
            }

            var ledgerService = new QueryLocalLedgerService();
            // The ledger is loaded first so that an unknown ledger and an unknown point report
            // different codes, both before the template is requested.
            var ledgerResult = ledgerService.GetLedger(new Types.LedgerID(inspectPointID.LedgerID));
            if (!ledgerResult.IsSuccess || ledgerResult.Data == null)
            {
                apiResult.IsFailed(ApiCode.Ledger_Site_NotExist);
                return apiResult;
            }

            // Point IDs are matched case-sensitively against the ledger's inspection point list.
            if (!ledgerResult.Data.InspectionPointList.Exists(a => string.Equals(a.ID, inspectPointID.PointID)))
            {
                apiResult.IsFailed(ApiCode.Ledger_InspectPoint_NotExist);
                return apiResult;
            }

            var pointService = new QueryLocalLedgerService();
            // The request carries both IDs, so the template is found per ledger and point. If this
            // call fails, the result is returned without a failure code set.
            var getResult = pointService.GetPointTemplate(new PointTemplateRequest(inspectPointID.LedgerID, inspectPointID.PointID));
            if (getResult.IsSuccess)
            {
                var irInfoModel = IRInfoModelUtil.GetIRInfoModel(getResult.Data.IRPath);
                // The posted IDs go to the converter together with the template and the IR data.
                var templateInfo = LedgerConvert.ToTemplateModel(getResult.Data, inspectPointID, irInfoModel);
                apiResult.IsSuccess(templateInfo);
            }
            return apiResult;
        }
    }
}
