/*
 * Builds an upload zip for a cloud task. The task model is serialized to task.dat in a per-task
 * temporary upload directory, and each task item is serialized to its own file there. These files
 * are zipped together with the item and attachment IR and DC files that live under the task's data
 * directory. Zip and ZipTaskItem run the same steps and differ only in the archive name, which
 * comes from the task id or from the first item's id. Both return the archive path on success and
 * null on any failure, and both delete the temporary directory before returning.
 */
using PelriBex.XCloud.Infrastructure.Helper;
using PelriBex.Navitir.Cloud.Converter;
using PelriBex.Navitir.Cloud.Model;
using PelriBex.Navitir.Cloud.Model.Task;
using PelriBex.Navitir.Types;
using Newtonsoft.Json;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using NORVAVAN.PdmIR.Domain.Storage;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PelriBex.Navitir.Cloud.Service
{
    class ZipTaskFileService
    {
        /// <summary>
        /// 压缩
        /// </summary>
        /// <param name="taskData"></param>
        /// <param name="taskModel"></param>
        /// <returns></returns>
        public String Zip(TaskData taskData,
                        CloudTaskModel taskModel)
        {
            IEphemeralStorageProvider ephemeralStorageProvider = IoCHelper.GetInstance<IEphemeralStorageProvider>();
            // The temporary directory is resolved from the task id and holds only the generated
            // .dat files; the finally block deletes it.
            String taskUploadCacheDir = ephemeralStorageProvider.GetUploadEphemeralStorage(new TaskID(taskModel.Id));
            try
            {
                if (!Directory.Exists(taskUploadCacheDir))
                {
                    Directory.CreateDirectory(taskUploadCacheDir);
                }
                // Dates in the task JSON use a fixed year-month-day hour:minute:second text form,
                // and null properties are left out.
                JsonSerializerSettings settings = new JsonSerializerSettings
                {
                    DateFormatString = "yyyy-MM-dd HH:mm:ss",
                    NullValueHandling = NullValueHandling.Ignore
                };
                string json = JsonConvert.SerializeObject(taskModel, Formatting.None, settings);
                string taskDataJsonPath = Path.Combine(taskUploadCacheDir, "task.dat");
                File.WriteAllText(taskDataJsonPath, json);

                List<String> fileList = new List<string>();
                fileList.Add(taskDataJsonPath);

                // Each item adds its IR and DC files from the data directory, its own .dat file
                // from the cache directory, and the IR and DC files of every attachment, so an
                // item with two attachments contributes 3 + 4 = 7 paths.
                taskModel.TaskItemList.ForEach(item =>
                {
                    fileList.Add(Path.Combine(taskData.DataDirectory, item.IRPath));
                    fileList.Add(Path.Combine(taskData.DataDirectory, item.DCPath));
                    //序列化数据
                    string itemPath = Path.Combine(taskUploadCacheDir, item.DatPath);
                    // Items are serialized with default settings, so unlike task.dat their dates
                    // keep Json.NET's default format and their null properties are written.
                    string itemJson = JsonConvert.SerializeObject(item);
                    File.WriteAllText(itemPath, itemJson);
                    fileList.Add(itemPath);
                    //添加附件
                    if (item.AttachmentList != null)
                        if (item.AttachmentList.Count > 0)
                        {
                            foreach (var attachment in item.AttachmentList)
                            {
                                fileList.Add(Path.Combine(taskData.DataDirectory, attachment.IRPath));
                                fileList.Add(Path.Combine(taskData.DataDirectory, attachment.DCPath));
                            }
                        }
                });

                // The archive goes into the data directory rather than the cache directory, so it
                // survives the cleanup in finally; a task id of 42 gives 42_UploadTask.zip.
                String zipName = String.Format("{0}_UploadTask.zip", taskModel.Id);
                string zipPath = Path.Combine(taskData.DataDirectory, zipName);
                if (ZipHelper.Zip(fileList, zipPath, false))
                {
                    return zipPath;
                }
            }
            catch (Exception e)
            {
                // Any exception is only written to the console, and the method then falls through
                // to return null.
                Console.WriteLine(e.ToString());
            }
            finally
            {
                // This runs after ZipHelper has returned, whether the call succeeded, failed or
                // threw, so the generated .dat files do not outlive the call.
                if (Directory.Exists(taskUploadCacheDir))
                {
                    Directory.Delete(taskUploadCacheDir, true);
                }
            }
            // Reached when ZipHelper reports false or when an exception was caught.
            return null;
        }

        /// <summary>
        /// 压缩任务单的项
        /// </summary>
        /// <param name="taskData"></param>
        /// <param name="taskModel"></param>
        /// <returns></returns>
        public String ZipTaskItem(TaskData taskData,
                        CloudTaskModel taskModel)
        {
            IEphemeralStorageProvider ephemeralStorageProvider = IoCHelper.GetInstance<IEphemeralStorageProvider>();
            String taskUploadCacheDir = ephemeralStorageProvider.GetUploadEphemeralStorage(new TaskID(taskModel.Id));
            try
            {
                if (!Directory.Exists(taskUploadCacheDir))
                {
                    Directory.CreateDirectory(taskUploadCacheDir);
                }
                JsonSerializerSettings settings = new JsonSerializerSettings
                {
                    DateFormatString = "yyyy-MM-dd HH:mm:ss",
                    NullValueHandling = NullValueHandling.Ignore
                };
                string json = JsonConvert.SerializeObject(taskModel, Formatting.None, settings);
                string taskDataJsonPath = Path.Combine(taskUploadCacheDir, "task.dat");
                File.WriteAllText(taskDataJsonPath, json);

                List<String> fileList = new List<string>();
                fileList.Add(taskDataJsonPath);

                taskModel.TaskItemList.ForEach(item =>
                {
                    fileList.Add(Path.Combine(taskData.DataDirectory, item.IRPath));
                    fileList.Add(Path.Combine(taskData.DataDirectory, item.DCPath));
                    //序列化数据
                    string itemPath = Path.Combine(taskUploadCacheDir, item.DatPath);
                    string itemJson = JsonConvert.SerializeObject(item);
                    File.WriteAllText(itemPath, itemJson);
                    fileList.Add(itemPath);
                    //添加附件
                    if (item.AttachmentList != null)
                        if (item.AttachmentList.Count > 0)
                        {
                            foreach (var attachment in item.AttachmentList)
                            {
                                fileList.Add(Path.Combine(taskData.DataDirectory, attachment.IRPath));
                                fileList.Add(Path.Combine(taskData.DataDirectory, attachment.DCPath));
                            }
                        }
                });

                // The archive is named after the first item's id, so an item id of 7 gives
                // 7_UploadTask.zip. With an empty item list this index throws, the catch logs it,
                // and the method returns null.
                String zipName = String.Format("{0}_UploadTask.zip", taskModel.TaskItemList[0].Id);
                string zipPath = Path.Combine(taskData.DataDirectory, zipName);
                if (ZipHelper.Zip(fileList, zipPath, false))
                {
                    return zipPath;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
            finally
            {
                if (Directory.Exists(taskUploadCacheDir))
                {
                    Directory.Delete(taskUploadCacheDir, true);
                }
            }
            return null;
        }
    }
}
