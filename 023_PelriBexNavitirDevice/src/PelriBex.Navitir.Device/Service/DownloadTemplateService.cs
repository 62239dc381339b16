/*
 * Routes template downloads to a handler chosen by version. One method handles a single inspection
 * point and returns its PointTemplate; the other handles a list of points together with a device
 * cache manager. Both use the same selection: an unregistered or config-less device fails early
 * with the localized disconnected message, config version 3 picks the V3 handler, and anything
 * else, including text that is not a number, picks the default handler.
 */
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Device.Service.Handler;
using PelriBex.Navitir.Device.Transporter;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.Drives;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Device.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using System;
using System.Collections.Generic;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Device.Cache;

namespace PelriBex.Navitir.Device.Service
{
    public class DownloadTemplateService
    {
        /// <summary>
        /// Single-point form: the handler's Result&lt;PointTemplate&gt; is returned unchanged, so
        /// its success flag and message reach the caller as they are.
        /// </summary>
        public Result<PointTemplate> Download(Ledger ledger, InspectionPoint inspectionPoint, DeviceID deviceID)
        {
            var deviceModel = DeviceModelManager.GetDeviceModel(deviceID.ID);
            if (deviceModel == null || deviceModel.Config == null)
            {
                return new Result<PointTemplate>(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }
            IDownloadTemplateHandler handler;
            int version;
            // int.TryParse accepts leading sign, spaces and zeros, so "03" also selects the V3
            // handler.
            if(int.TryParse(deviceModel.Config.Version, out version))
            {
                if(version == 3)
                {
                    handler = new DownloadTemplateV3Handler();
                }
                else
                {
                    handler = new DownloadTemplateHandler();
                }
            } 
            else
            {
                handler = new DownloadTemplateHandler();
            }

            return handler.Download(ledger, inspectionPoint, deviceID);
        }

        /// <summary>
        /// Batch form: the whole point list and the cache manager go to one handler call, and its
        /// Result is returned as it is.
        /// </summary>
        public Result DownloadTemplate(Ledger ledger, List<InspectionPoint> inspectionPointList, DeviceID deviceID, DeviceCacheManager deviceCacheManager)
        {
            var deviceModel = DeviceModelManager.GetDeviceModel(deviceID.ID);
            if (deviceModel == null || deviceModel.Config == null)
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }
            IDownloadTemplateHandler handler;
            int version;
            if (int.TryParse(deviceModel.Config.Version, out version))
            {
                if (version == 3)
                {
                    handler = new DownloadTemplateV3Handler();
                }
                else
                {
                    handler = new DownloadTemplateHandler();
                }
            }
            else
            {
                handler = new DownloadTemplateHandler();
            }

            // The cache manager is passed on untouched; this service neither reads nor changes it.
            return handler.DownloadTemplate(ledger, inspectionPointList, deviceID, deviceCacheManager);
        }
    }
}
