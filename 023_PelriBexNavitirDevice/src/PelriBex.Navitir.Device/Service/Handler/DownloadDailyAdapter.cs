/*
 * Fetches the files of daily inspection items for a ledger from a connected device into local
 * folders. DownloadDailyV3Handler finds the device model and its registered file transporter. Over
 * WiFi it asks the device API for one zip per item, posting the ledger, point and item IDs as
 * JSON, then unpacks each zip beside its download path and deletes it. Any other connection type
 * is passed unchanged to DownloadDailyHandler, which maps each item's DC and IR images to device
 * paths and copies them through SynFileService.
 */
using PelriBex.XCloud.Infrastructure.Helper;
using PelriBex.Navitir.Device.Api;
using PelriBex.Navitir.Device.Api.Model;
using PelriBex.Navitir.Device.Base;
using PelriBex.Navitir.Device.Detector;
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Device.Transporter;
using PelriBex.NaviT.DataBase.Device.Model;
using Newtonsoft.Json;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using System;
using System.Collections.Generic;
using System.IO;

namespace PelriBex.Navitir.Device.Service.Handler
{
    using File = System.IO.File;
    public class DownloadDailyV3Handler : IDownloadDailyHandler
    {


        public Result Download(Ledger ledger, List<DailyInspectData> dailyItemDataList, Types.DeviceID deviceID)
        {
            IFileTransporter fileTransporter = null;
            var deviceModelTemp = DeviceModelManager.GetDeviceModel(deviceID);
            // The transporter is looked up only when the device model resolves. An unknown device
            // and a device with no transporter both reach the disconnected result below, so past
            // that check Data is non-null.
            if (deviceModelTemp.IsSuccess && deviceModelTemp.Data != null)
            {
                fileTransporter = FileTransportManager.Get(deviceModelTemp.Data.ID);
            }
            if (fileTransporter == null)
            {
                return new Result(false) { Message = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }

            //无线连接
            if (deviceModelTemp.Data.ConnectType == ConnectType.WiFi)
            {
                var fileItemList = new List<FileItem>();
                foreach (var dailyItem in dailyItemDataList)
                {
                    // Each zip lands in the item's DataDirectory and is named by the item's ID, so
                    // DataDirectory D:\data\p1 and ID abc give D:\data\p1\abc.zip.
                    var fileName = Path.Combine(dailyItem.DataDirectory, dailyItem.ID + ".zip");
                    var postItem = JsonConvert.SerializeObject(new DailyItemIDModel { LedgerId = ledger.ID ,PointId = dailyItem.PointID, DailyItemId = dailyItem.ID });
                    fileItemList.Add(new FileItem(DeviceApiConfig.DownloadDailyUrl, fileName, postItem));
                }

                // The whole list goes in one call, and nothing is unpacked unless the transporter
                // reports success for the batch.
                if (fileTransporter.Download(fileItemList))
                {
                    fileItemList.ForEach((a) =>
                    {
                        var zipFilePath = a.DstFilePath;
                        // Extracts into the folder that holds the zip, then removes the zip,
                        // leaving only the unpacked files.
                        ZipHelper.UnZip(zipFilePath, Path.GetDirectoryName(zipFilePath), true);
                        File.Delete(zipFilePath);
                    });
                    return new Result(true);
                }

                return new Result(false) { Message = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDownloadFileError") };

            }
            else
            {
                //USB连接
                var downloadDailyHandler = new DownloadDailyHandler();
                // The same arguments are forwarded, and the fallback looks the device model up
                // again.
                return downloadDailyHandler.Download(ledger, dailyItemDataList, deviceID);
            }
        }
    }
    public class DownloadDailyHandler : IDownloadDailyHandler
    {
        public Result Download(Ledger ledger, List<DailyInspectData> dailyItemDataList, Types.DeviceID deviceID)
        {
            var tempModel = DeviceModelManager.GetDeviceModel(deviceID);
            if (!tempModel.IsSuccess)
                return new Result(false) { Code = tempModel.Code, Message = tempModel.Message };
            var deviceModel = tempModel.Data;
            var preferenceDAO = DAOFactory<PreferenceModel>.CreateDAO(deviceModel);
            // The device's version preference must parse as an integer, or int.Parse throws.
            // Values above 1 put the ledger ID in device folder names; otherwise the ledger name
            // is used.
            var version = int.Parse(preferenceDAO.GetByKey("version", deviceID.ID).Val);

            var dailyPath = GetPath(deviceModel.RootPath, deviceModel.Config.DailyPath);
            var fileItems = new List<FileItem>();

            foreach (var taskItem in dailyItemDataList) 
            {
                var shotDate = taskItem.ShotDateTime.ToString("yyyy-MM-dd");
                // The device folder is dailyPath, then ledger, point and shot date. For example,
                // version 2, ledger ID L1 and point P7 give dailyPath\L1\P7 followed by the date
                // formatted yyyy-MM-dd.
                var dailyDir = Path.Combine(dailyPath, version>1 ? ledger.ID : ledger.Name, taskItem.PointID, shotDate);
                fileItems.Add(new FileItem(GetPath(dailyDir, Path.GetFileName(taskItem.DCPath)), taskItem.DCPath));
                fileItems.Add(new FileItem(GetPath(dailyDir, Path.GetFileName(taskItem.IRPath)), taskItem.IRPath));
            }

            var synFileService = new SynFileService();
            if (synFileService.SynToLocal(deviceModel, fileItems))
            {
                return new Result(true);
            }

            return new Result(false) { Message = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDownloadFileError") };
        }

        /// <summary>
        /// Joins two path parts with //. When either part is null or empty it returns the other
        /// part. It drops at most one trailing separator from the first part and one leading
        /// separator from the second, so GetPath("a/", "/b") gives a//b and GetPath("a//", "b")
        /// gives a///b.
        /// </summary>
        private string GetPath(string path1, string path2)
        {
            if (string.IsNullOrEmpty(path2)) return path1;
            if (string.IsNullOrEmpty(path1)) return path2;
            var path11 = path1;
            if (path1.EndsWith("\\") || path1.EndsWith("/")) path11 = path1.Substring(0, path1.Length - 1);
            var path22 = path2;
            if (path2.StartsWith("\\") || path2.StartsWith("/")) path22 = path2.Substring(1);
            return path11 + "//" + path22;
        }
    }
}
