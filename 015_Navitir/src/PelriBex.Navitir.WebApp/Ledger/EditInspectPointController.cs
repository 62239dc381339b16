/*
 * Handles edits to single inspection points of a ledger: updating a point's phase and part, and
 * deleting a point. Both actions load the whole ledger through QueryLocalLedgerService and find
 * the point by its ID in InspectionPointList. They check a rule across the points of the same
 * device, change the point or the list in memory, and save the entire ledger with
 * SaveLocalLedgerService.
 */
using System.Web.Http;
using PelriBex.Navitir.IR.File.Model;
using PelriBex.Navitir.Types;
using PelriBex.Navitir.WebApp.Ledger.ViewModel;
using PelriBex.Navitir.WebApp.Result;
using PelriBex.Navitir.WebApp.Utils;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using PelriBex.Navitir.WebApp.Ledger.Converter;
using DevServiceResult = NORVAVAN.PdmIR.Application.AppServiceResult;
using LedgerID = PelriBex.Navitir.Types.LedgerID;

namespace PelriBex.Navitir.WebApp.Ledger
{
    [ApiAuth]
    [RoutePrefix("web/ledger/point")]
    public class EditInspectPointController : ApiController
    {
        [Route("update")]
        [HttpPost]
        public ApiResult Update(TestPointModel testPointInfoModel)
        {
            ApiResult result = new ApiResult();
            // Phase is not required here; only the ledger ID, point ID and part must be non-empty.
            if (testPointInfoModel == null ||
                string.IsNullOrEmpty(testPointInfoModel.LedgerID) ||
                string.IsNullOrEmpty(testPointInfoModel.ID) || string.IsNullOrEmpty(testPointInfoModel.Part) )
            {
                result.IsFailed(ApiCode.Request_Parm_Error);
                return result;
            }

            AppServiceResult<LedgerDTO> r =
                new QueryLocalLedgerService().GetLedger(new LedgerID(testPointInfoModel.LedgerID));
            if (!r.IsSuccess || r.Data == null)
            {
                result.IsFailed(ApiCode.Ledger_Site_NotExist);
                return result;
            }

            LedgerDTO ledger = r.Data;

            // Points are looked up by their stored ID directly, unlike devices and locations,
            // which are found by encoded name.
            InspectionPointDTO inspectionPointDTO =
                     ledger.InspectionPointList.Find(a => string.Equals(a.ID,testPointInfoModel.ID ));

            if (inspectionPointDTO == null)
            {
                result.IsFailed(ApiCode.Ledger_InspectPoint_NotExist);
                return result;
            }
            

            // Among the other points of the same device, Phase + "_" + Part must be unique.
            // Example: if a sibling has Phase "A" and Part "Top", setting this point to "A" and
            // "Top" yields "A_Top" for both and is refused. The point being edited is excluded, so
            // saving its current values passes.
            if (ledger.InspectionPointList.FindAll(a => string.Equals(a.DeviceID, inspectionPointDTO.DeviceID))
                .Exists(a => !string.Equals(a.ID, inspectionPointDTO.ID)
                       && string.Equals(testPointInfoModel.Phase+"_"+testPointInfoModel.Part,a.Phase+"_"+a.Part))
            )
            {
                result.IsFailed(ApiCode.Ledger_InspectPoint_Exist);
                return result;
            }

            // The found DTO is an element of the loaded ledger, so setting its fields changes the
            // ledger that is saved next.
            inspectionPointDTO.Part = testPointInfoModel.Part;
            inspectionPointDTO.Phase = testPointInfoModel.Phase;
            DevServiceResult dr = new SaveLocalLedgerService().Save(ledger);
            if (!dr.IsSuccess)
            {
                result.IsFailed(ApiCode.Update_Fail);
                return result;
            }

            result.IsSuccess();
            result.Message = AttributeUtil.GetDescription(9004);
            return result;
        }

        [Route("delete")]
        [HttpPost]
        public ApiResult Delete(InspectPointID inspectPointID)
        {
            ApiResult result = new ApiResult();
            if (inspectPointID == null || string.IsNullOrEmpty(inspectPointID.LedgerID) ||
                string.IsNullOrEmpty(inspectPointID.PointID))
            {
                result.IsFailed(ApiCode.Request_Parm_Error);
                return result;
            }

            AppServiceResult<LedgerDTO> r =
                new QueryLocalLedgerService().GetLedger(new LedgerID(inspectPointID.LedgerID));
            if (!r.IsSuccess || r.Data == null)
            {
                result.IsFailed(ApiCode.Ledger_Site_NotExist);
                return result;
            }

            LedgerDTO ledger = r.Data;

            InspectionPointDTO inspectionPointDTO =
                ledger.InspectionPointList.Find(a => string.Equals(a.ID, inspectPointID.PointID));

            if (inspectionPointDTO == null)
            {
                result.IsFailed(ApiCode.Ledger_InspectPoint_NotExist);
                return result;
            }

            // A device must keep at least one inspection point, so the last point of a device
            // cannot be deleted.
            if (ledger.InspectionPointList.FindAll(a => string.Equals(a.DeviceID, inspectionPointDTO.DeviceID)
            ).Count <= 1)
            {
                result.IsFailed(ApiCode.Ledger_Device_HaveOneInspectPoint);
                return result;
            }

            // Remove matches the found object itself, taking only that point out of the list.
            ledger.InspectionPointList.Remove(inspectionPointDTO);

            DevServiceResult dr = new SaveLocalLedgerService().Save(ledger);
            if (!dr.IsSuccess)
            {
                result.IsFailed(ApiCode.Delete_Fail);
                return result;
            }

            result.IsSuccess();
            result.Message = AttributeUtil.GetDescription(9006);

            return result;
        }
    }
}
