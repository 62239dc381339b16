/*
 * Handles the web ledger's device endpoints: adding a device under a location, renaming a device
 * and replacing its inspection points, deleting a device, and reordering the devices of one
 * location. Each action follows the same path. It validates the request and loads the whole
 * LedgerDTO through QueryLocalLedgerService. It then checks and changes the LocationList,
 * DeviceList and InspectionPointList in memory, and writes the complete ledger back with
 * SaveLocalLedgerService. Requests identify locations and devices by the value StringToBase64
 * yields from their names, not by stored IDs. The checks here refuse a device without inspection
 * points and refuse to remove a location's last device.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using PelriBex.Navitir.WebApp.Ledger.ViewModel;
using PelriBex.Navitir.WebApp.Result;
using PelriBex.Navitir.WebApp.Utils;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.Navitir.WebApp.Ledger.Converter;
using PelriBex.Navitir.Types;
using DevServiceResult = NORVAVAN.PdmIR.Application.AppServiceResult;
using LedgerID = PelriBex.Navitir.Types.LedgerID;

// ReSharper disable once CheckNamespace
namespace PelriBex.Navitir.WebApp.Ledger
{
    [ApiAuth]
    [RoutePrefix("web/ledger/device")]
    public class EditDeviceController : ApiController
    {
        [Route("add")]
        [HttpPost]
        public ApiResult Add(AddDeviceInfoModel ledgerModel)
        {
            // Each failed check sets an ApiCode on this result and returns at once, so nothing is
            // saved unless every check passes.
            ApiResult result = new ApiResult();
            if (ledgerModel == null || string.IsNullOrEmpty(ledgerModel.LedgerID) ||
                ledgerModel.LocationInfo == null || string.IsNullOrEmpty(ledgerModel.LocationInfo.Name)
                || ledgerModel.DeviceInfo == null || string.IsNullOrEmpty(ledgerModel.DeviceInfo.Name)
            )
            {
                result.IsFailed(ApiCode.Request_Parm_Error);
                return result;
            }

            // A device is refused unless it comes with at least one inspection point.
            if (ledgerModel.DeviceInfo.InspectPointList == null ||
                ledgerModel.DeviceInfo.InspectPointList.Count <= 0)
            {
                result.IsFailed(ApiCode.Ledger_Device_HaveOneInspectPoint);
                return result;
            }

            // The ledger ID string is wrapped in the LedgerID type; a failed query and a missing
            // ledger both report that the site does not exist.
            AppServiceResult<LedgerDTO> r =
                new QueryLocalLedgerService().GetLedger(new LedgerID(ledgerModel.LedgerID));
            if (!r.IsSuccess || r.Data == null)
            {
                result.IsFailed(ApiCode.Ledger_Site_NotExist);
                return result;
            }

            LedgerDTO ledger = r.Data;
            // Rejects only when the location name already exists and some device anywhere in the
            // ledger has the requested name; for example, a device named "Pump" under a new
            // location passes even if another location already has a "Pump".
            if (ledger.LocationList.Exists(a => string.Equals(a.Name, ledgerModel.LocationInfo.Name))
                && ledger.DeviceList.Exists(a =>
                    string.Equals(a.Name, ledgerModel.DeviceInfo.Name))
            )
            {
                result.IsFailed(ApiCode.Ledger_Device_Exist);
                return result;
            }

            // The save below writes this same ledger object, so whatever the converter adds to it
            // from the model is what gets stored.
            LedgerConvert.AddLocationDeviceToLedgerDTO(ledger, ledgerModel);

            DevServiceResult dr = new SaveLocalLedgerService().Save(ledger);
            if (!dr.IsSuccess)
            {
                result.IsFailed(ApiCode.Add_Fail);
                return result;
            }

            result.IsSuccess();
            result.Message = AttributeUtil.GetDescription(9002);

            return result;
        }

        [Route("update")]
        [HttpPost]
        public ApiResult Update(UpdateDeviceModel ledgerModel)
        {
            ApiResult result = new ApiResult();
            // LocationID and DeviceID name the existing device by its encoded names, while Device
            // carries the new device name.
            if (ledgerModel == null || string.IsNullOrEmpty(ledgerModel.LedgerID) ||
                string.IsNullOrEmpty(ledgerModel.LocationID)
                || string.IsNullOrEmpty(ledgerModel.DeviceID) || string.IsNullOrEmpty(ledgerModel.Device))
            {
                result.IsFailed(ApiCode.Request_Parm_Error);
                return result;
            }

            if (ledgerModel.InspectPointInfoList == null ||
                ledgerModel.InspectPointInfoList.Count <= 0)
            {
                result.IsFailed(ApiCode.Ledger_Device_HaveOneInspectPoint);
                return result;
            }

            AppServiceResult<LedgerDTO> r =
                new QueryLocalLedgerService().GetLedger(new LedgerID(ledgerModel.LedgerID));
            if (!r.IsSuccess || r.Data == null)
            {
                result.IsFailed(ApiCode.Ledger_Site_NotExist);
                return result;
            }

            LedgerDTO ledger = r.Data;

            // The location is found by encoding each stored location name and comparing the result
            // with LocationID.
            LocationDTO loarDto =
                ledger.LocationList.Find(a => string.Equals(a.Name.StringToBase64(), ledgerModel.LocationID));
            if (loarDto == null)
            {
                result.IsFailed(ApiCode.Ledger_Location_NotExist);
                return result;
            }


            // The device must sit under that location as well as match the encoded name; the same
            // name under another location does not count.
            if (!ledger.DeviceList.Exists(a =>
                    string.Equals(a.LocationID, loarDto.ID) &&
                    string.Equals(a.Name.StringToBase64(), ledgerModel.DeviceID)
                ))
            {
                result.IsFailed(ApiCode.Ledger_Device_NotExist);
                return result;
            }

            // Device names must stay unique across the whole ledger: any device other than the one
            // being edited that already has the new name blocks the update. Keeping the name
            // unchanged passes, because the edited device itself is excluded.
            if (ledger.DeviceList.Exists(a =>
                    (!string.Equals(a.LocationID, loarDto.ID) ||
                     !string.Equals(a.Name.StringToBase64(), ledgerModel.DeviceID)) &&
                    string.Equals(a.Name, ledgerModel.Device)
                ))
            {
                result.IsFailed(ApiCode.Ledger_Device_Exist);
                return result;
            }

            // The update model, including its InspectPointInfoList, is applied to the loaded
            // ledger here before saving.
            LedgerConvert.AddPointToLedgerDTO(ledger, ledgerModel);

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
        public ApiResult Delete(DeleteDeviceModel ledgerModel)
        {
            ApiResult result = new ApiResult();
            if (ledgerModel == null || string.IsNullOrEmpty(ledgerModel.LedgerID) ||
                string.IsNullOrEmpty(ledgerModel.LocationID) ||
                string.IsNullOrEmpty(ledgerModel.DeviceID))
            {
                result.IsFailed(ApiCode.Request_Parm_Error);
                return result;
            }

            AppServiceResult<LedgerDTO> r =
                new QueryLocalLedgerService().GetLedger(new LedgerID(ledgerModel.LedgerID));
            if (!r.IsSuccess || r.Data == null)
            {
                result.IsFailed(ApiCode.Ledger_Site_NotExist);
                return result;
            }

            LedgerDTO ledger = r.Data;

            LocationDTO loarDto =
                ledger.LocationList.Find(a => string.Equals(a.Name.StringToBase64(), ledgerModel.LocationID));
            if (loarDto == null)
            {
                result.IsFailed(ApiCode.Ledger_Location_NotExist);
                return result;
            }

            DeviceDTO deviceDTO =
                ledger.DeviceList.Find(a =>
                    string.Equals(a.LocationID, loarDto.ID) &&
                    string.Equals(a.Name.StringToBase64(), ledgerModel.DeviceID));

            if (deviceDTO == null)
            {
                result.IsFailed(ApiCode.Ledger_Device_NotExist);
                return result;
            }

            // Refuses to delete the last device of a location, so a location never ends up empty
            // through this call.
            if (ledger.DeviceList.FindAll(a => string.Equals(a.LocationID, loarDto.ID)).Count == 1)
            {
                result.IsFailed(ApiCode.Ledger_Location_HaveOneDevice);
                return result;
            }

            // The device's inspection points are dropped first, so none remain pointing at a
            // DeviceID that no longer exists.
            ledger.InspectionPointList.RemoveAll(a => string.Equals(a.DeviceID, deviceDTO.ID));

            ledger.DeviceList.Remove(deviceDTO);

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

        [Route("sort")]
        [HttpPost]
        public ApiResult Sort(SortDeviceInfoModel ledgerModel)
        {
            ApiResult result = new ApiResult();
            if (ledgerModel == null || string.IsNullOrEmpty(ledgerModel.LedgerID) ||
                string.IsNullOrEmpty(ledgerModel.LocationID))
            {
                result.IsFailed(ApiCode.Request_Parm_Error);
                return result;
            }

            AppServiceResult<LedgerDTO> r =
                new QueryLocalLedgerService().GetLedger(new LedgerID(ledgerModel.LedgerID));
            if (!r.IsSuccess || r.Data == null)
            {
                result.IsFailed(ApiCode.Ledger_Site_NotExist);
                return result;
            }

            LedgerDTO ledger = r.Data;

            LocationDTO loarDto =
                ledger.LocationList.Find(a => string.Equals(a.Name.StringToBase64(), ledgerModel.LocationID));
            if (loarDto == null)
            {
                result.IsFailed(ApiCode.Ledger_Location_NotExist);
                return result;
            }


            // Devices lists the encoded names of the location's devices in their new order.
            List<DeviceDTO> locationDevices =
                ledger.DeviceList.FindAll(a => string.Equals(a.LocationID, loarDto.ID));
            // The request must name exactly as many devices as the location has; a shorter or
            // longer list is reported as a missing device.
            if (locationDevices.Count != ledgerModel.Devices.Length)
            {
                result.IsFailed(ApiCode.Ledger_Device_NotExist);
                return result;
            }

            List<DeviceDTO> deviceDTOs = new List<DeviceDTO>();
            // Each encoded name is resolved only among this location's devices, and the matches
            // are collected in request order.
            foreach (string item in ledgerModel.Devices)
            {
                DeviceDTO deviceDTO =
                    locationDevices.Find(a => string.Equals(a.Name.StringToBase64(), item));

                if (deviceDTO == null)
                {
                    result.IsFailed(ApiCode.Ledger_Device_NotExist);
                    return result;
                }

                deviceDTOs.Add(deviceDTO);
            }

            // The matched devices are removed and appended to the end of DeviceList, which sets
            // their order but moves them behind devices of other locations. Example: [L1:A, L2:X,
            // L1:B] sorted as [B, A] becomes [L2:X, L1:B, L1:A].
            ledger.DeviceList.RemoveAll(a => deviceDTOs.Exists(b => string.Equals(a.ID, b.ID)));
            ledger.DeviceList.AddRange(deviceDTOs);
            DevServiceResult sr = new SaveLocalLedgerService().Save(ledger);
            if (!sr.IsSuccess)
            {
                result.IsFailed(ApiCode.Save_Fail);
                return result;
            }

            result.IsSuccess();
            result.Message = AttributeUtil.GetDescription(9000);

            return result;
        }
    }
}
