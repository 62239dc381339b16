/*
 * Validates a device by getting its configuration and checking that the configuration carries a
 * serial number. For non-WiFi connections the configuration is read again from the device: the
 * config file under the device root is downloaded into a temp file through the transporter
 * registered for the device ID, then parsed as UTF-8 JSON. WiFi devices keep the config already on
 * the model. A failed download or any exception becomes a failed Result with a message instead of
 * propagating.
 */
using PelriBex.Navitir.Device.Model;
using NORVAVAN.PdmIR.Domain;
using PelriBex.XCloud.Infrastructure.Drives;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Config;
using PelriBex.Navitir.Device.Detector;
using PelriBex.Navitir.Device.Transporter;
using PelriBex.Utils;
using PelriBex.XCloud.Infrastructure.Utils;

namespace PelriBex.Navitir.Device.Service
{
    using File = System.IO.File;
    class CheckValidService
    {
        internal Result<DeviceConfig> CheckValid(DeviceModel deviceModel)
        {
            var configService = IoCHelper.GetInstance<IConfiguration>();
            var deviceConfig = deviceModel.Config;
            if(deviceModel.ConnectType != ConnectType.WiFi)
            {
                try
                {
                    var fileTransporter = FileTransportManager.Get(deviceModel.ID);
                    List<FileItem> fileItems = new List<FileItem>();
                    string tempFilePath = PathUtil.GetTempFilePath();
                    string srcfilePath = Path.Combine(deviceModel.RootPath, configService.DeviceConfigFileName);
                    fileItems.Add(new FileItem(srcfilePath, tempFilePath));
                    if(fileTransporter.Download(fileItems))
                    {
                        deviceConfig = JsonUtil.FromJson<DeviceConfig>(File.ReadAllText(tempFilePath, Encoding.UTF8));
                    }
                    else
                    {
                        return new Result<DeviceConfig>(false) { Message = deviceModel.ID + " Download Config Error" };
                    }
                }
                catch(Exception ex)
                {
                    return new Result<DeviceConfig>(false) { Message = ex.Message };
                }
            }

            // Both branches reach this check. A missing config or an empty serial number fails,
            // because DeviceModelManager identifies devices by that serial number.
            if(deviceConfig == null || string.IsNullOrEmpty(deviceConfig.SerialNumber))
            {
                return new Result<DeviceConfig>(false) { Message = LanguageUtil.GetLanguageStr("ResConfigFormatError") };
            }

            return new Result<DeviceConfig>(true) { Data = deviceConfig };
        }
    }
}
