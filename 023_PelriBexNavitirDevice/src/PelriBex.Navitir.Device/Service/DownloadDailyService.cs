/*
 * Downloads daily inspection data to a device through a handler chosen by the registered device's
 * config version. Version 3 selects the V3 handler; any other number, or text that does not parse,
 * falls back to the default handler. A device that is not registered by serial number, or has no
 * config, gets a failed Result with the localized disconnected message before any handler runs.
 */
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Device.Service.Handler;
using PelriBex.Navitir.Device.Transporter;
using PelriBex.Navitir.Types;
using System;
using System.Collections.Generic;
using PelriBex.LanguageUtils;
using PelriBex.XCloud.Infrastructure.Drives;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Device.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Task.Entity;

namespace PelriBex.Navitir.Device.Service
{
    class DownloadDailyService
    {
        public Result Download(Ledger ledger, List<DailyInspectData> dailyItemDataList, DeviceID deviceID)
        {
            var deviceModel = DeviceModelManager.GetDeviceModel(deviceID.ID);
            if (deviceModel == null || deviceModel.Config == null)
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }
            IDownloadDailyHandler handler;
            int version;
            // int.TryParse also accepts forms such as " 3", "+3" and "03", so these select the V3
            // handler too.
            if (int.TryParse(deviceModel.Config.Version, out version))
            {
                if (version == 3)
                {
                    handler = new DownloadDailyV3Handler();
                }
                else
                {
                    handler = new DownloadDailyHandler();
                }
            }
            else
            {
                handler = new DownloadDailyHandler();
            }

            return handler.Download(ledger, dailyItemDataList, deviceID);
        }

    }
}
