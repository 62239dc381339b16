/*
 * Handles POST requests under web/ledger that create, delete and rename ledgers. Each action
 * validates the posted model and reads current ledgers through QueryLocalLedgerService. It rejects
 * missing ledgers or duplicate names, then persists through SaveLocalLedgerService or
 * DeleteLocalLedgerService. The outcome goes back in an ApiResult: either the failure code of the
 * first check that fails, or success with a message looked up by AttributeUtil.GetDescription.
 */
using System.Linq;
using PelriBex.Navitir.WebApp.Ledger.ViewModel;
using PelriBex.Navitir.WebApp.Ledger.Converter;
using PelriBex.Navitir.WebApp.Result;
using PelriBex.Navitir.WebApp.Utils;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.ValObject;
using NORVAVAN.PdmIR.Application.Ledger.Request;

namespace PelriBex.Navitir.WebApp.Ledger
{
    /// <summary>
    /// 编辑台账服务控制器
    /// </summary>
    [ApiAuth]
    [System.Web.Http.RoutePrefix("web/ledger")]
    public class EditLedgerController : System.Web.Http.ApiController
    {
        /// <summary>
        /// 创建台账
        /// 注：ledger name及device name 不允许为null
        /// </summary>
        /// <param name="addLedgerInfoModel"></param>
        /// <returns></returns>
        [System.Web.Http.Route("add")]
        [System.Web.Http.HttpPost]
        public ApiResult<LedgerID> Add(AddLedgerInfoModel addLedgerInfoModel)
        {
            var result = new ApiResult<LedgerID>();
            // Ledger and device names are required, but the location part of the model is not
            // checked here.
            if (addLedgerInfoModel == null || addLedgerInfoModel.LedgerInfo == null
                || addLedgerInfoModel.DeviceInfo == null
                || string.IsNullOrEmpty(addLedgerInfoModel.LedgerInfo.Name)
                || string.IsNullOrEmpty(addLedgerInfoModel.DeviceInfo.Name))
            {
                result.IsFailed(ApiCode.Request_Parm_Error);
                return result;
            }

            //检查是否有测温点
            if (addLedgerInfoModel.DeviceInfo.InspectPointList == null ||
                addLedgerInfoModel.DeviceInfo.InspectPointList.Count <= 0)
            {
                // Reached when the device has no inspect points; a null list and an empty list
                // both fail with this code.
                result.IsFailed(ApiCode.Ledger_Site_HaveOneInspectPoint);
                return result;
            }

            //检查台账重名
            var queryLedgerInfoService = new QueryLocalLedgerService();
            // New names are compared case-sensitively against every stored ledger name; if the
            // list query itself fails, the check is skipped and creation goes on.
            var ledgerInfoList = queryLedgerInfoService.QueryLedgerInfo();
            if (ledgerInfoList.IsSuccess)
            {
                var exist = ledgerInfoList.Data.Exists(a => string.Equals(a.Name, addLedgerInfoModel.LedgerInfo.Name));
                if (exist)
                {
                    result.IsFailed(ApiCode.Ledger_Site_Exist);
                    return result;
                }
            }
            
            // The ID sent back on success is read from this DTO after Save, not produced in this
            // method.
            var ledgerDTO = LedgerConvert.ToLedgerDTO(addLedgerInfoModel);
            var saveService = new SaveLocalLedgerService();
            var saveResult = saveService.Save(ledgerDTO);
            if (!saveResult.IsSuccess)
            {
                result.IsFailed(ApiCode.Save_Fail);
                return result;
            }

            result.IsSuccess(new LedgerID { ID = ledgerDTO.ID});
            // Each action uses its own message code: 9000 after creation, 9006 after deletion and
            // 9004 after update.
            result.Message = AttributeUtil.GetDescription(9000);
            return result;
        }

        /// <summary>
        /// 删除台账数据包
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <returns></returns>
        [System.Web.Http.Route("delete")]
        [System.Web.Http.HttpPost]
        public ApiResult Delete(LedgerID ledgerID)
        {
            var apiResult = new ApiResult();

            if (ledgerID == null || string.IsNullOrEmpty(ledgerID.ID))
            {
                apiResult.IsFailed(ApiCode.Request_Parm_Error);
                return apiResult;
            }

            var queryLedgerService = new QueryLocalLedgerService();
            // Existence is checked before deleting, so an unknown ID reports Ledger_Site_NotExist
            // rather than Delete_Fail.
            var getResult = queryLedgerService.GetLedger(new Types.LedgerID(ledgerID.ID));
            if (!getResult.IsSuccess || getResult.Data == null)
            {
                apiResult.IsFailed(ApiCode.Ledger_Site_NotExist);
                return apiResult;
            }


            var deleteLedgerService = new DeleteLocalLedgerService();
            var deleteResult = deleteLedgerService.Delete(new DeleteLedgerRequest(ledgerID.ID));
            if (!deleteResult.IsSuccess)
            {
                apiResult.IsFailed(ApiCode.Delete_Fail);
                return apiResult;
            }
            apiResult.IsSuccess();
            apiResult.Message = AttributeUtil.GetDescription(9006);
            return apiResult;
        }

        /// <summary>
        /// 更新台账信息
        /// </summary>
        /// <param name="ledgerModel"></param>
        /// <returns></returns>
        [System.Web.Http.Route("update")]
        [System.Web.Http.HttpPost]
        public ApiResult Update(UpdateLedgerModel ledgerModel)
        {
            var apiResult = new ApiResult();

            if (ledgerModel == null || string.IsNullOrEmpty(ledgerModel.ID) || string.IsNullOrEmpty(ledgerModel.Name))
            {
                apiResult.IsFailed(ApiCode.Request_Parm_Error);
                return apiResult;
            }

            var queryLedgerService = new QueryLocalLedgerService();
            // The whole ledger list is loaded, not a single ledger, because the duplicate-name
            // check below needs every name.
            var ledgerList = queryLedgerService.QueryLedger();
            if (!ledgerList.IsSuccess)
            {
                apiResult.IsFailed(ApiCode.Ledger_Site_NotExist);
                return apiResult;
            }
            var data = ledgerList.Data;
            var ledger = data.Find(a => string.Equals(a.ID, ledgerModel.ID));
            if (ledger == null)
            {
                apiResult.IsFailed(ApiCode.Ledger_Site_NotExist);
                return apiResult;
            }

            //检查重名
            if (data.Exists(a => string.Equals(a.Name, ledgerModel.Name) && !string.Equals(a.ID, ledgerModel.ID)))
            {
                // Another ledger already has the requested name. Entries with the same ID are
                // excluded, so a ledger may keep its own name. Example: renaming ledger A from X
                // to X passes, while renaming A to Y fails if ledger B is named Y.
                apiResult.IsFailed(ApiCode.Ledger_Site_Exist);
                return apiResult;
            }

            // Only the name is changed; the rest of the loaded ledger is saved back as it was
            // read.
            ledger.Name = ledgerModel.Name;

            var saveService = new SaveLocalLedgerService();
            var saveResult = saveService.Save(ledger);
            if (!saveResult.IsSuccess)
            {
                apiResult.IsFailed(ApiCode.Update_Fail);
                return apiResult;
            }
            apiResult.IsSuccess();
            apiResult.Message = AttributeUtil.GetDescription(9004);
            return apiResult;
        }
    }
}
