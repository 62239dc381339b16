/*
 * Maps service-layer device records into the web view models returned by the device list endpoint,
 * one output item per input item in the same order. Connection type, status and device type are
 * sent to clients as integer codes taken from GetHashCode rather than as names.
 */
using PelriBex.Navitir.WebApp.Device.Device.ViewModel;
using NORVAVAN.PdmIR.Application.Device.DTO;
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp.Device.Device.Converter
{
    /// <summary>
    /// 设备层  DeviceDTO——》DeviceModel   or DeviceModelList
    /// </summary>
    public static class DeviceConvert
    {
        public static List<DeviceInfoModel> ToDeviceInfoModel(List<DeviceDTO> deviceDTOList)
        {
            List<DeviceInfoModel> deviceInfoModelList = new List<DeviceInfoModel>();
            // A null input list throws here, and an empty one yields an empty result.
            deviceDTOList.ForEach(deviceDTO =>
            {
                deviceInfoModelList.Add(new DeviceInfoModel()
                {
                    SerialNumber = deviceDTO.SerialNumber,
                    DeviceModel = deviceDTO.Model,
                    ConnectType = deviceDTO.Type.GetHashCode(),
                    DeviceStatus = deviceDTO.DeviceStatus.GetHashCode(),
                    DeviceType = deviceDTO.DeviceType.GetHashCode()
                });
            });
            return deviceInfoModelList;
        }
    }
}
