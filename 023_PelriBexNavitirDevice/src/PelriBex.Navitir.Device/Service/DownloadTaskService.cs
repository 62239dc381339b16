/*
 * Downloads task items and task data to a device through a handler chosen by the registered
 * device's config version. Version 3 selects the V3 handler, and every other value, including one
 * that does not parse, selects the default handler. An unregistered device, or one without config,
 * fails early with the localized disconnected message.
 */
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Device.Service.Handler;
using PelriBex.Navitir.Device.Transporter;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.Drives;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using System.Collections.Generic;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Domain.Task;

namespace PelriBex.Navitir.Device.Service
{
    class DownloadTaskService
    {
        public Result Download(List<TaskItemData> taskItemList, TaskData taskData, DeviceID deviceID)
        {
            // The registry lookup compares deviceID.ID with config serial numbers, not with
            // connection IDs.
            var deviceModel = DeviceModelManager.GetDeviceModel(deviceID.ID);
            if(deviceModel == null || deviceModel.Config == null)
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }
            IDownloadTaskHandler handler;
            int version;
            // Parsing is lenient, so " 3" or "03" count as version 3 here.
            if (int.TryParse(deviceModel.Config.Version, out version))
            {
                if (version == 3)
                {
                    handler = new DownloadTaskV3Handler();
                }
                else
                {
                    handler = new DownloadTaskHandler();
                }
            }
            else
            {
                handler = new DownloadTaskHandler();
            }

            return handler.Download(taskItemList, taskData, deviceID);
        }
    }
}
