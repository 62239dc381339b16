/*
 * Answers per-device queries on import-directory writability and on app and PC version
 * requirements by looking up the device model for an ID and reading its config, wrapping each
 * answer in a Result. The shared configuration is resolved once at construction and supplies the
 * minimum app version per device type and the current PC version. Each device-specific method
 * returns a failed Result when the model lookup yields null.
 */
using NORVAVAN.PdmIR.Domain.Device.Repository;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain;
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Config;
using PelriBex.Navitir.Device.Service;
using PelriBex.LanguageUtils;
using PelriBex.XCloud.Infrastructure.Utils;
using System.IO;

namespace PelriBex.Navitir.Device.Repository
{
    public class DeviceRepositoryImpl : IDeviceRepository
    {
        /// <summary>
        /// Resolved from the IoC container in the constructor, so a registration must exist before
        /// this class is created.
        /// </summary>
        private IConfiguration configuration;

        public DeviceRepositoryImpl()
        {
            configuration = IoCHelper.GetInstance<IConfiguration>();
        }

        public Result CheckDirectoryWritable(DeviceID deviceID)
        {
            var deviceModel = DeviceModelManager.GetDeviceModel(deviceID.ID);
            if (deviceModel == null)
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }
            // Only SD-card connections are probed; any other connection type reports writable
            // without touching the file system.
            if (deviceModel.ConnectType == ConnectType.SDCard)
            {
                // The import path is taken relative to the device root, e.g. root E:\ and
                // ImportPath data gives E:\data.
                if (!DirectoryUtil.IsWritable(Path.Combine(deviceModel.RootPath, deviceModel.Config.ImportPath)))
                {
                    // Unlike the disconnected case, this failure carries no message.
                    return new Result(false);
                }
                return new Result(true);
            }
            return new Result(true);
        }

        public Result<string> GetMinAppVersion(DeviceID deviceID)
        {
            var deviceModel = DeviceModelManager.GetDeviceModel(deviceID.ID);
            if (deviceModel != null && deviceModel.Config != null)
            {
                return new Result<string>(true)
                {
                    Data = this.configuration.GetMinAppVersion(deviceModel.Config.DeviceType)
                };
            }
            return new Result<string>(false);
        }

        public Result<string> GetCurentAppVersion(DeviceID deviceID)
        {
            var deviceModel = DeviceModelManager.GetDeviceModel(deviceID.ID);
            if (deviceModel != null && deviceModel.Config != null)
            {
                return new Result<string>(true)
                {
                    Data = deviceModel.Config.AppVersion
                };
            }
            return new Result<string>(false);
        }

        public Result<string> GetMinPCVersion(DeviceID deviceID)
        {
            var deviceModel = DeviceModelManager.GetDeviceModel(deviceID.ID);
            if (deviceModel != null && deviceModel.Config != null)
            {
                return new Result<string>(true)
                {
                    Data =  deviceModel.Config.PCMinVersion
                };
            }
            return new Result<string>(false);
        }

        public Result<string> GetCurentPCVersion()
        {
            // Needs no device and always reports success.
            return new Result<string>(true)
            {
                Data = this.configuration.GetCurentPCVersion()
            };
        }
    }
}
