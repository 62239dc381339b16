/*
 * Fetches one daily inspection as a zip through the device's file transporter, extracts it into
 * the record's data directory, and then deletes the archive.
 */
using PelriBex.Navitir.Device.Api;
using PelriBex.Navitir.Device.Api.Model;
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Device.Transporter;
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using Newtonsoft.Json;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using System.IO;

namespace PelriBex.Navitir.Device.Service.Handler
{
    using File = System.IO.File;
    class SynDailyZipHandlerImpl : ISynDailyHandler
    {
        public Result SynToLocal(LedgerID ledgerID, DailyInspectData dailyInspectData, DeviceID deviceID)
        {
            IFileTransporter fileTransporter = null;
            var resultDevice = DeviceModelManager.GetDeviceModel(deviceID);

            // The transporter is looked up only for a device still in the registry. Either a
            // missing device or a missing transporter gives the "device disconnected" result.
            if (resultDevice.IsSuccess  && resultDevice.Data != null)
            {
                fileTransporter = Detector.FileTransportManager.Get(resultDevice.Data.ID);
            }
            if(fileTransporter == null)
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }
            string dstDir = dailyInspectData.DataDirectory ;

            string dstPath = dstDir + @"\" + dailyInspectData.ID + @".zip";
            // The request body is JSON naming the ledger, point and daily item. It goes to
            // DownloadDailyUrl, and the reply is saved as DataDirectory\{daily ID}.zip.
            string data = JsonConvert.SerializeObject(new DailyItemIDModel() { LedgerId = ledgerID.ID, PointId = dailyInspectData.PointID, DailyItemId = dailyInspectData.ID });
            FileItem fileItem = new FileItem(DeviceApiConfig.DownloadDailyUrl, dstPath, data);

            if (fileTransporter.Download(fileItem))
            {
                string dstFile = fileItem.DstFilePath;
                // Extracts into the zip's own folder before deleting it. A failed download leaves
                // nothing to delete and returns the download-error message.
                PelriBex.XCloud.Infrastructure.Helper.ZipHelper.UnZip(dstFile, Path.GetDirectoryName( dstFile), true);
                File.Delete(dstFile);
                return new Result(true);
            }
            else
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDownloadFileError") };
            }

        }
    }










}
