/*
 * Handles POST requests under web/ledger/location that rename, delete and reorder the locations of
 * one stored ledger. Each action loads the ledger with QueryLocalLedgerService.GetLedger, edits
 * its lists in memory and saves the whole ledger back with SaveLocalLedgerService. Clients name
 * locations in the form StringToBase64 produces, not by location ID, so every lookup encodes each
 * stored name before comparing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using PelriBex.Navitir.WebApp.Ledger.ViewModel;
using PelriBex.Navitir.WebApp.Result;
using PelriBex.Navitir.WebApp.Utils;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;

namespace PelriBex.Navitir.WebApp.Ledger
{
    /// <summary>
    /// 编辑Location控制器
    /// </summary>
    [ApiAuth]
    [RoutePrefix("web/ledger/location")]
    public class EditLocationController : ApiController
    {
        /// <summary>
        /// 更新测温点位。
        /// 注：name在表中不能重复。
        /// </summary>
        /// <param name="ledgerModel"></param>
        /// <returns></returns>
        [Route("update")]
        [HttpPost]
        public ApiResult Update(UpdateLocationModel ledgerModel)
        {
            var apiResult = new ApiResult();

            if (ledgerModel == null || string.IsNullOrEmpty(ledgerModel.LedgerID) ||
                string.IsNullOrEmpty(ledgerModel.OldName) || string.IsNullOrEmpty(ledgerModel.Name))
            {
                apiResult.IsFailed(ApiCode.Request_Parm_Error);
                return apiResult;
            }

            var queryLedgerService = new QueryLocalLedgerService();
            var getResult = queryLedgerService.GetLedger(new Types.LedgerID(ledgerModel.LedgerID));
            if (!getResult.IsSuccess || getResult.Data == null)
            {
                apiResult.IsFailed(ApiCode.Ledger_Site_NotExist);
                return apiResult;
            }

            var ledger = getResult.Data;
            LocationDTO oldLocation = null;
            // Takes the first location whose encoded name equals OldName; if stored names repeat,
            // only that first one is renamed.
            foreach (var item in ledger.LocationList)
            {
                if (string.Equals(item.Name.StringToBase64(), ledgerModel.OldName))
                {
                    oldLocation = item;
                    break;
                }
            }

            //原记录不存在
            if (oldLocation == null)
            {
                apiResult.IsFailed(ApiCode.Ledger_Location_NotExist);
                return apiResult;
            }

            //检查重名
            foreach (var item in ledger.LocationList)
            {
                // Fails when a location other than the one being renamed already has the new name.
                // The new name is compared as sent, while the renamed location is recognized by
                // its encoded name, so keeping the current name is allowed.
                if (string.Equals(item.Name, ledgerModel.Name) &&
                    !string.Equals(item.Name.StringToBase64(), ledgerModel.OldName))
                {
                    apiResult.IsFailed(ApiCode.Ledger_Location_Exist);
                    return apiResult;
                }
            }

            // oldLocation is the instance held in ledger.LocationList, so setting its name edits
            // the ledger that is saved next.
            oldLocation.Name = ledgerModel.Name;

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

        /// <summary>
        /// 删除测温点位。
        /// 注：如果location是唯一节点，那么不能删除。
        /// </summary>
        /// <param name="ledgerModel"></param>
        /// <returns></returns>
        [Route("delete")]
        [HttpPost]
        public ApiResult Delete(DeleteLocationModel ledgerModel)
        {
            var apiResult = new ApiResult();

            // Deleting needs no new name, only the ledger ID and the encoded name of the location.
            if (ledgerModel == null || string.IsNullOrEmpty(ledgerModel.LedgerID) ||
                string.IsNullOrEmpty(ledgerModel.OldName))
            {
                apiResult.IsFailed(ApiCode.Request_Parm_Error);
                return apiResult;
            }

            var queryLedgerService = new QueryLocalLedgerService();
            // Uses the same load and encoded-name lookup as Update.
            var getResult = queryLedgerService.GetLedger(new Types.LedgerID(ledgerModel.LedgerID));
            if (!getResult.IsSuccess || getResult.Data == null)
            {
                apiResult.IsFailed(ApiCode.Ledger_Site_NotExist);
                return apiResult;
            }

            var ledger = getResult.Data;
            LocationDTO deleteLocation = null;
            foreach (var item in ledger.LocationList)
            {
                if (string.Equals(item.Name.StringToBase64(), ledgerModel.OldName))
                {
                    deleteLocation = item;
                    break;
                }
            }

            //原记录不存在
            if (deleteLocation == null)
            {
                apiResult.IsFailed(ApiCode.Ledger_Location_NotExist);
                return apiResult;
            }

            // A ledger must keep at least one location. This runs after the lookup, so an unknown
            // name still reports Ledger_Location_NotExist rather than this code.
            if (ledger.LocationList.Count == 1)
            {
                apiResult.IsFailed(ApiCode.Ledger_Site_HaveOneLocation);
                return apiResult;
            }

            //删除Location下包含的设备
            ledger.InspectionPointList.RemoveAll(a => string.Equals(a.LocationID, deleteLocation.ID));
            // Inspect points and devices of the location are removed before the location itself,
            // so no remaining entry refers to the deleted location ID.
            ledger.DeviceList.RemoveAll(a => string.Equals(a.LocationID, deleteLocation.ID));
            ledger.LocationList.RemoveAll(a => string.Equals(a.ID, deleteLocation.ID));

            var saveService = new SaveLocalLedgerService();
            var saveResult = saveService.Save(ledger);
            if (!saveResult.IsSuccess)
            {
                apiResult.IsFailed(ApiCode.Delete_Fail);
                return apiResult;
            }
            apiResult.IsSuccess();
            apiResult.Message = AttributeUtil.GetDescription(9006);
            return apiResult;
        }

        /// <summary>
        /// 根据拖动将ledger中的location重新排序。
        /// </summary>
        /// <param name="ledgerModel"></param>
        /// <returns></returns>
        [Route("sort")]
        [HttpPost]
        public ApiResult Sort(SortLocationInfoModel ledgerModel)
        {
            var apiResult = new ApiResult();

            // An empty locations array is treated as a bad request rather than as a mismatch with
            // the ledger.
            if (ledgerModel == null || string.IsNullOrEmpty(ledgerModel.LedgerID) || 
                ledgerModel.Locations == null || ledgerModel.Locations.Length == 0)
            {
                apiResult.IsFailed(ApiCode.Request_Parm_Error);
                return apiResult;
            }

            var queryLedgerService = new QueryLocalLedgerService();
            var getResult = queryLedgerService.GetLedger(new Types.LedgerID(ledgerModel.LedgerID));
            if (!getResult.IsSuccess || getResult.Data == null)
            {
                apiResult.IsFailed(ApiCode.Ledger_Site_NotExist);
                return apiResult;
            }

            var ledger = getResult.Data;
            // The posted order must have exactly one name per stored location. Example: a ledger
            // with 3 locations needs 3 names; sending 2 fails before anything is reordered.
            if (ledgerModel.Locations == null || ledgerModel.Locations.Length != ledger.LocationList.Count)
            {
                apiResult.IsFailed(ApiCode.Ledger_Location_NotExist);
                return apiResult;
            }

            var sortList = new List<LocationDTO>();
            foreach (var item in ledgerModel.Locations)
            {
                // Each posted name must equal some stored name after encoding; one unknown name
                // fails the whole request and nothing is saved.
                var model = ledger.LocationList.Find(a => string.Equals(a.Name.StringToBase64(), item));
                if (model == null)
                {
                    apiResult.IsFailed(ApiCode.Ledger_Location_NotExist);
                    return apiResult;
                }
                sortList.Add(model);
            }
            // The list is replaced only after every name has been resolved, so a failed lookup
            // leaves the stored order untouched.
            ledger.LocationList.Clear();
            ledger.LocationList.AddRange(sortList);

            var saveService = new SaveLocalLedgerService();
            var saveResult = saveService.Save(ledger);
            if (!saveResult.IsSuccess)
            {
                apiResult.IsFailed(ApiCode.Save_Fail);
                return apiResult;
            }
            apiResult.IsSuccess();
            apiResult.Message = AttributeUtil.GetDescription(9000);
            return apiResult;
        }
    }
}
