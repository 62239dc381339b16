/*
 * Maps a device-side DeviceModel onto the domain IRDevice. Identity and config fields are copied,
 * and type strings and enums are translated with fallbacks. The status is then chosen by checking
 * versions against the shared configuration before the connection state is considered.
 */
using PelriBex.Navitir.Device.Model;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Device.Entity;
using NORVAVAN.PdmIR.Domain.Device.ValObject;
using PelriBex.Navitir.Config;
using PelriBex.Navitir.Device.Model;
using ConnectType = NORVAVAN.PdmIR.Domain.Device.ValObject.ConnectType;
using DeviceStatus = NORVAVAN.PdmIR.Domain.Device.ValObject.DeviceStatus;
using DeviceType = NORVAVAN.PdmIR.Domain.Device.ValObject.DeviceType;

namespace PelriBex.Navitir.Device.Converter
{
    internal class IRDeviceConverter
    {
        static IConfiguration configuration;

        /// <summary>
        /// Runs once before first use, so the IoC container must already hold an IConfiguration by
        /// then.
        /// </summary>
        static IRDeviceConverter()
        {
            configuration = IoCHelper.GetInstance<IConfiguration>();
        }

        internal static IRDevice ToIRDevcie(DeviceModel deviceModel){
            var irDevice = new IRDevice
            {
                ID = deviceModel.ID,
                SerialNumber = deviceModel.Config.SerialNumber,
                DeviceModel = deviceModel.Config.DeviceModel,
                Brand = deviceModel.Config.Brand,
                DeviceType = GetDeviceType(deviceModel.Config.DeviceType)};

            // ConnectType is set before the version checks, so it is filled in even on the early
            // returns below.
            irDevice.ConnectType = GetConnectType(deviceModel.ConnectType);

            // Order matters here. An app version mismatch wins over a PC version mismatch, and
            // either one returns without mapping the live status, so a connected device can still
            // report VersionNoMatching.
            if (!configuration.CheckAppVersion(deviceModel.Config.AppVersion,deviceModel.Config.DeviceType)){
                irDevice.DeviceStatus = DeviceStatus.VersionNoMatching;
                return irDevice;
            }
            if (!configuration.CheckPCVersion(deviceModel.Config.PCMinVersion)){
                irDevice.DeviceStatus = DeviceStatus.PCVersionNoMatching;
                return irDevice;
            }
            irDevice.DeviceStatus = GetDeviceStatus(deviceModel.DeviceStatus);
            // Loading overrides whatever status was mapped, so a Connected device that is still
            // loading reports Loading.
            if (deviceModel.ConnectStatus==Model.ConnectStatus.Loading){
                irDevice.DeviceStatus= DeviceStatus.Loading;
            }
            return irDevice;
        }

        static DeviceType GetDeviceType(string deviceType)
        {
            switch (deviceType)
            {
                case "Falcon":
                    return DeviceType.Falcon;
                case "Moth":
                    return DeviceType.Moth;
                // An unknown device type string falls back to Falcon, and so does a null one,
                // because it reaches the default branch.
                default:
                    return DeviceType.Falcon;
            }
        }

        static DeviceStatus GetDeviceStatus(Model.DeviceStatus deviceStatus){
            if (deviceStatus==Model.DeviceStatus.Connected){
                return DeviceStatus.Connected;
            }
            if (deviceStatus==Model.DeviceStatus.LoadError){
                return DeviceStatus.LoadError;
            }
            // Every status other than Connected and LoadError maps to DisConnected.
            return DeviceStatus.DisConnected;
        }

        static ConnectType GetConnectType(Model.ConnectType type){
            if (type==Model.ConnectType.MTP_USB){
                return ConnectType.MTP_USB;
            }
            if (type==Model.ConnectType.SDCard){
                return ConnectType.SDCard;
            }
            if (type==Model.ConnectType.WiFi){
                return ConnectType.WiFi;
            }
            if (type==Model.ConnectType.WiFi_USB){
                return ConnectType.WiFi_USB;
            }

            // An unrecognised connect type falls back to MTP_USB.
            return ConnectType.MTP_USB;
        }
    }
}
