/*
 * Fetches the image files of a task's items from a connected device into local paths.
 * DownloadTaskV3Handler resolves the device model and its file transporter. Over WiFi it requests
 * one zip per task item from the device API, posting the task and point IDs as JSON, then unpacks
 * each zip in place and deletes it. Other connection types go to DownloadTaskHandler, which
 * gathers every item's IR and DC paths plus those of its attachments, maps them into one task
 * folder on the device and copies them through SynFileService.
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
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using System.Collections.Generic;
using System.IO;

namespace PelriBex.Navitir.Device.Service.Handler
{
    using File = System.IO.File;
    /// <summary>
    /// 下载任务适配器V3版本
    /// </summary>
    public class DownloadTaskV3Handler : IDownloadTaskHandler
    {
        public Result Download(List<TaskItemData> taskItemList, TaskData taskData, Types.DeviceID deviceID)
        {

            IFileTransporter fileTransporter = null;
            var deviceModelTemp = DeviceModelManager.GetDeviceModel(deviceID);
            // Without a resolved model or a registered transporter the method returns the
            // disconnected result, so Data is non-null past that check.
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
                foreach (var taskItem in taskItemList) 
                {
                    // The zip goes in the folder of the item's DCPath and is named by the item's
                    // ID, so DCPath C:\t\img.jpg and ID 9 give C:\t\9.zip.
                    var fileName = Path.Combine(Path.GetDirectoryName(taskItem.DCPath), taskItem.ID + ".zip");
                    var postItem = JsonConvert.SerializeObject(new TaskItemIDModel { TaskId = taskItem.ID, PointId = taskItem.PointID });
                    fileItemList.Add(new FileItem(DeviceApiConfig.DownloadTaskUrl, fileName, postItem));
                }

                // Unpacking starts only after the whole batch reports success. Each zip is then
                // extracted into its own folder and deleted.
                if (fileTransporter.Download(fileItemList)) 
                {
                    fileItemList.ForEach((a) =>
                    {
                        var zipFilePath = a.DstFilePath;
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
                var downloadTaskHandler = new DownloadTaskHandler();
                // The arguments are forwarded unchanged, and the fallback resolves the device
                // model again.
                return downloadTaskHandler.Download(taskItemList, taskData, deviceID);
            }

        }
    }

    /// <summary>
    /// 下载任务适配器V2版本
    /// </summary>
    public class DownloadTaskHandler : IDownloadTaskHandler
    {
        public Result Download(List<TaskItemData> taskItemList, TaskData taskData, Types.DeviceID deviceID)
        {
            var tempModel = DeviceModelManager.GetDeviceModel(deviceID);
            if (!tempModel.IsSuccess)
                return new Result(false) { Code = tempModel.Code, Message = tempModel.Message };
            var deviceModel = tempModel.Data;
            var preferenceDAO = DAOFactory<PreferenceModel>.CreateDAO(deviceModel);
            // The value must parse as an integer. Above 1 the task folder uses the task ID;
            // otherwise it uses the task name.
            var version = int.Parse(preferenceDAO.GetByKey("version", deviceID.ID).Val);

            List<string> listFile = new List<string>();

            foreach (var taskItem in taskItemList)
            {
                listFile.Add(taskItem.IRPath);
                listFile.Add(taskItem.DCPath);
                // Attachments are optional: a null list adds nothing, while each attachment adds
                // its IR and DC paths just as the item does.
                if (taskItem.AttachmentList != null)
                {
                    taskItem.AttachmentList.ForEach(edi =>
                    {
                        listFile.Add(edi.IRPath);
                        listFile.Add(edi.DCPath);
                    });
                }
            }

            var taskPath = GetPath(deviceModel.RootPath, deviceModel.Config.TaskPath);
            // Every file lands in one folder. For example, RootPath R, TaskPath tasks and version
            // 2 with task ID T1 give R//tasks//T1.
            taskPath = GetPath(taskPath, version>1 ? taskData.ID :taskData.Name);
            var fileItems = new List<FileItem>();
            for (int i = 0; i < listFile.Count; i++)
            {
                // Only the file name of each local path is kept, so same-named local files from
                // different items map to the same device path. The full local path is passed as
                // the second argument.
                fileItems.Add(new FileItem(GetPath(taskPath, Path.GetFileName(listFile[i])), listFile[i]));
            }
            var synFileService = new SynFileService();
            if (synFileService.SynToLocal(deviceModel, fileItems))
            {
                return new Result(true);
            }

            return new Result(false) { Message = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDownloadFileError") };
        }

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
