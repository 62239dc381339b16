/*
 * Copies one daily inspection's two image files, DC and IR, from a device's file system to their
 * local paths through SynFileService. It fails with a plain false result if the device is not in
 * the registry. It fails with a localized download-error message if the copy fails.
 */
using PelriBex.Navitir.Device.Api;
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Device.Transporter;
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using Newtonsoft.Json;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using System;
using System.Collections.Generic;
using System.IO;

namespace PelriBex.Navitir.Device.Service.Handler
{
    class SynDailyDefaultHandlerImpl : ISynDailyHandler
    {
        /// <summary>
        /// The device-side folder is root, then DailyPath, then ledger ID, point ID and the shot
        /// date formatted as yyyy-MM-dd. Each file item pairs a path in that folder, ending in the
        /// file name of the record's DCPath or IRPath, with the record's own path.
        /// </summary>
        public Result SynToLocal(LedgerID ledgerID, DailyInspectData dailyInspectData, DeviceID deviceID)
        {
            Result<DeviceModel> deviceResult =  DeviceModelManager.GetDeviceModel(deviceID);
            if(! deviceResult.IsSuccess)
            {
                return new Result(false);
            }
            DeviceModel deviceModel = deviceResult.Data;
            string rootPath = GetPath( deviceModel.RootPath, deviceModel.Config.DailyPath);
            List<FileItem> fileItems = new List<FileItem>();
            string date = dailyInspectData.ShotDateTime.ToString("yyyy-MM-dd");
            string dateDir = rootPath + @"\" + ledgerID.ID + @"\"+ dailyInspectData.PointID + @"\" + date;
          
            fileItems.Add(new FileItem(GetPath( dateDir , Path.GetFileName( dailyInspectData.DCPath)), dailyInspectData.DCPath));
            fileItems.Add(new FileItem(GetPath(dateDir , Path.GetFileName( dailyInspectData.IRPath)), dailyInspectData.IRPath));
            SynFileService synFileService = new SynFileService();
            if (synFileService.SynToLocal(deviceModel, fileItems))
            {
                return new Result(true);
            }
            else 
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDownloadFileError") };
            }
        }


        /// <summary>
        /// Joins two path parts after trimming one trailing separator from the first and one
        /// leading separator from the second, and always puts "//" between them. For example,
        /// "D:\dev\" and "/daily" give "D:\dev//daily". If either part is null or empty, the other
        /// is returned unchanged.
        /// </summary>
        private string GetPath(string path1, string path2)
        {
            if (String.IsNullOrEmpty(path2))
            {
                return path1;
            }

            if (String.IsNullOrEmpty(path1))
            {
                return path2;
            }
            string p1 = path1;
            if (path1.EndsWith(@"\") || path1.EndsWith(@"/"))
            {
                p1 = path1.Substring(0, path1.Length - 1);
            }
            string p2 = path2;
            if (path2.StartsWith(@"\") || path2.StartsWith(@"/"))
            {
                p2 = path2.Substring(1);
            }

            return p1 + "//" + p2;
        }
    }


}
