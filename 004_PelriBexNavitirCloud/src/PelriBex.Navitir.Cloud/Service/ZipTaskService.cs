/*
 * Zips task items one at a time on a background task and reports each outcome to a listener. Start
 * queues the loop and returns at once. For each item, ToZip builds a cloud task model and hands it
 * to ZipTaskFileService.ZipTaskItem, and a null or empty path from that call becomes a failed
 * Result. Stop sets a flag that the loop checks before each item.
 */
using PelriBex.Navitir.Cloud.Converter;
using PelriBex.Navitir.Cloud.Model.Task;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using NORVAVAN.PdmIR.Domain.Storage;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using PelriBex.LanguageUtils;
using System.Collections.Generic;

namespace PelriBex.Navitir.Cloud.Service
{
    public class ZipTaskService
    {
        private bool isStop = false;
        private ZipTaskFileService zipTaskFileService = new ZipTaskFileService();
        public void Start(Ledger ledger, TaskData taskData, List<TaskItemData> taskItemDataList, IZipTaskListener zipTaskListener)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                foreach (TaskItemData item in taskItemDataList)
                {
                    // Once the flag is set, the item already in progress finishes, but no later
                    // items are zipped or reported to the listener.
                    if (isStop)
                    {
                        return;
                    }
                    Result<string> result = ToZip(ledger, taskData, item);
                    if (result.IsSuccess)
                    {
                        // On success the listener gets the archive path wrapped as a ZipFilePath;
                        // on failure it gets a localized error text with no detail about the
                        // cause.
                        zipTaskListener.OnZipSuccess(item, new ZipFilePath(result.Data));
                    }
                    else
                    {
                        zipTaskListener.OnZipFailed(item, LanguageUtil.GetLanguageStr("ResGenerateCompressionError"));
                    }
                }
            });
        }

        /// <summary>
        /// 停止当前压缩任务
        /// </summary>
        public void Stop()
        {
            isStop = true;
        }

        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="ledger"></param>
        /// <param name="taskData"></param>
        /// <param name="taskItemData"></param>
        /// <returns></returns>
        private Result<string> ToZip(Ledger ledger, TaskData taskData, TaskItemData taskItemData)
        {
            //创建上传文件
            CloudTaskModel taskModel = CloudTaskConverter.ToTaskModel(ledger, taskData, taskItemData);
            string zipPath = zipTaskFileService.ZipTaskItem(taskData, taskModel);
            // An empty or null path is the only failure signal from the file service, because it
            // catches and logs its own exceptions.
            if (String.IsNullOrEmpty(zipPath))
            {
                return new Result<string>(false);
            }
            else
            {
                return new Result<string>(true) { Data = zipPath };
            }
        }
    }
}
