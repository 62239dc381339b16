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

            irDevice.ConnectType = GetConnectType(deviceModel.ConnectType);

            if (!configuration.CheckAppVersion(deviceModel.Config.AppVersion,deviceModel.Config.DeviceType)){
                irDevice.DeviceStatus = DeviceStatus.DeviceError;
                return irDevice;
            }
            if (!configuration.CheckPCVersion(deviceModel.Config.PCMinVersion)){
                irDevice.DeviceStatus = DeviceStatus.PCVersionLow;
                return irDevice;
            }
            irDevice.DeviceStatus = GetDeviceStatus(deviceModel.DeviceStatus);
            if (deviceModel.ConnectStatus==ConnectStatus.Offline){
                irDevice.DeviceStatus= DeviceStatus.Offline;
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
                default:
                    return DeviceType.None;
            }
        }

        static DeviceStatus GetDeviceStatus(Model.DeviceStatus deviceStatus){
            if (deviceStatus==Model.DeviceStatus.Connected){
                return DeviceStatus.Connected;
            }
            if (deviceStatus==Model.DeviceStatus.LoadError){
                return DeviceStatus.LoadError;
            }
            return DeviceStatus.Unknown;
        }

        static ConnectType GetConnectType(Model.ConnectType type){
            if (type==Model.ConnectType.None){
                return ConnectType.NotKnow;
            }
            if (type==Model.ConnectType.SDCard){
                return ConnectType.SDCard;
            }
            if (type==Model.ConnectType.WiFi){
                return ConnectType.WIFI;
            }
            if (type==Model.ConnectType.WiFi_USB){
                return ConnectType.WIFI_USB;
            }

            return ConnectType.NotKnow;
        }
    }
}
