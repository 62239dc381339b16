/*
 * Brings a task's files from a device to local storage in one of two ways. The default handler
 * looks up the device model, reads its version preference, collects the IR and DC paths of the
 * task and its attachments, maps each to a file in a task folder under the device root, and passes
 * the list to SynFileService. The zip handler instead asks the device's file transporter to
 * download one zip named after the task item, unpacks it beside the DC file and deletes the
 * archive. Every failure comes back as a failed Result with a localized message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PelriBex.NaviT.DataBase.Device;
using PelriBex.Navitir.Device.Api;
using PelriBex.Navitir.Device.Api.Model;
using PelriBex.Navitir.Device.Detector;
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.Helper;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using PelriBex.NaviT.DataBase.Device.Model;
using Newtonsoft.Json;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Device.Transporter;
using DeviceID = PelriBex.Navitir.Types.DeviceID;
using DeviceModel = PelriBex.Navitir.Device.Model.DeviceModel;

namespace PelriBex.Navitir.Device.Service.Handler
{
    using File = System.IO.File;
    /// <summary>
    /// 任务文件同步接口
    /// </summary>
    public class SynTaskDefaultHandlerImpl : ISynTaskHandler
    {
        public Result SynToLocal(TaskItemData taskItemData, DeviceID deviceID)
        {


            Result<DeviceModel> deviceModelResult = DeviceModelManager.GetDeviceModel(deviceID);

            if (!deviceModelResult.IsSuccess)
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDownloadFileError") };
            }

            DeviceModel deviceModel = deviceModelResult.Data;

            // int.Parse throws when the stored version value is not a number, rather than yielding
            // a failed Result.
            int versionID = int.Parse(DAOFactory<PreferenceModel>.CreateDAO(deviceModel).GetByKey("version", deviceID.ID).Val);

            List<string> listFile = new List<string>();

            // The task adds its IR and DC paths, and each attachment adds its own pair in the same
            // order, so the list holds two entries per item.
            listFile.Add(taskItemData.IRPath);
            listFile.Add(taskItemData.DCPath);
            if (taskItemData.AttachmentList != null)
                taskItemData.AttachmentList.ForEach(edi =>
                {
                    listFile.Add(edi.IRPath);
                    listFile.Add(edi.DCPath);
                });

            // The target folder is root, then TaskPath, then TaskID; root "D:/dev/", TaskPath
            // "/task" and TaskID "42" give "D:/dev//task//42".
            string dstTaskFilePath = GetPath(deviceModel.RootPath, deviceModel.Config.TaskPath);
            dstTaskFilePath = GetPath(dstTaskFilePath, taskItemData.TaskID);

            List<FileItem> fileList = new List<FileItem>();

            for (int i = 0; i < listFile.Count; i++)
            {
                // Each file keeps only its name and lands directly in the task folder, so two
                // sources with the same file name map to the same target.
                fileList.Add(new FileItem(GetPath(dstTaskFilePath, Path.GetFileName(listFile[i])), listFile[i]));
            }
            SynFileService synFileService = new SynFileService();
            if (synFileService.SynToLocal(deviceModel, fileList))
            {
                return new Result(true);
            }
            else
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDownloadFileError") };
            }
        }

        /// <summary>
        /// Joins two segments with a double slash after trimming one separator from the end of the
        /// first and one from the start of the second. An empty side returns the other unchanged.
        /// Only a single character is trimmed, so ("a//", "b") gives "a///b", while ("a\\", "\\b")
        /// gives "a//b".
        /// </summary>
        private string GetPath(string path1, string path2)
        {
            if (string.IsNullOrEmpty(path2))
            {
                return path1;
            }
            if (string.IsNullOrEmpty(path1))
            {
                return path2;
            }
            string firstPath = path1;
            if (path1.EndsWith("\\") || path1.EndsWith("/"))
            {
                firstPath = path1.Substring(0, path1.Length - 1);
            }
            string secondPath = path2;
            if (path2.StartsWith("\\") || path2.StartsWith("/"))
            {
                secondPath = path2.Substring(1);
            }
            return firstPath + "//" + secondPath;
        }
    }

    public class SynTaskZipHandlerImpl : ISynTaskHandler
    {



        public Result SynToLocal(TaskItemData taskItemData, DeviceID deviceID)
        {
            IFileTransporter iFileTransporter = null;

            Result<DeviceModel> deviceModelResult = DeviceModelManager.GetDeviceModel(deviceID);

            // A successful result with null Data is treated as a missing device.
            if (deviceModelResult.IsSuccess && deviceModelResult.Data != null)
            {
                iFileTransporter = FileTransportManager.Get(deviceModelResult.Data.ID);
                if (iFileTransporter != null)
                {
                    // The zip goes into the DC file's folder and is named by the item ID; DC
                    // "C:\t\1\dc.jpg" with ID 5 gives "C:\t\1\5.zip".
                    string zipFilePath = Path.Combine(Path.GetDirectoryName(taskItemData.DCPath), taskItemData.ID + ".zip");

                    string json = JsonConvert.SerializeObject(new TaskItemIDModel() { TaskId = taskItemData.ID, PointId = taskItemData.PointID });

                    FileItem fileItem = new FileItem(DeviceApiConfig.DownloadTaskUrl, zipFilePath, json);

                    if (iFileTransporter.Download(fileItem))
                    {
                        // The archive is unpacked into its own folder and deleted only after UnZip
                        // returns, so only the extracted files remain.
                        string fileFullPath = fileItem.DstFilePath;
                        ZipHelper.UnZip(fileFullPath, Path.GetDirectoryName(fileFullPath), true);
                        File.Delete(fileFullPath);
                        return new Result(true);
                    }
                    else
                    {
                        return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDownloadFileError") };
                    }
                }
                else
                {
                    // Both a missing transporter and a missing model report a disconnected device,
                    // so callers cannot tell the two cases apart from the message.
                    return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
                }
            }
            else
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }
        }
    }
}
