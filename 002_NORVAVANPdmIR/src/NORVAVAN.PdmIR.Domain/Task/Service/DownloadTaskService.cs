/*
 * Saves a cloud task locally in three ordered steps. The cloud repository downloads the item
 * files, the task repository saves the task data, and then each referenced IR, DC and attachment
 * file is copied into the task's storage directory. The first two steps return their failed Result
 * at once, so nothing is saved after a failed download and nothing is copied after a failed save.
 */
using System;
using System.IO;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;

namespace NORVAVAN.PdmIR.Domain.Task.Service
{
    /// <summary>
    /// 下载任务领域服务：把云端任务及其文件保存到本地
    /// </summary>
    public class DownloadTaskService
    {
        private readonly ICloudTaskRepository cloudTaskRepository = IoCHelper.GetInstance<ICloudTaskRepository>();
        private readonly ITaskRepository taskRepository = IoCHelper.GetInstance<ITaskRepository>();

        /// <summary>
        /// 下载
        /// </summary>
        /// <param name="cloudTaskData">云端任务</param>
        public Result Download(TaskData cloudTaskData)
        {
            //下载任务项文件到缓存目录
            Result result = cloudTaskRepository.Download(cloudTaskData);
            if (!result.IsSuccess)
            {
                return result;
            }
            //保存到本地数据库
            result = taskRepository.Save(cloudTaskData);
            if (!result.IsSuccess)
            {
                return result;
            }
            //拷贝文件到任务存储目录
            if (!Directory.Exists(cloudTaskData.StorageDirectory))
            {
                Directory.CreateDirectory(cloudTaskData.StorageDirectory);
            }
            // IRPath and DCPath are used as the source files of the copy, so the download step
            // must leave them pointing at readable files. An exception from File.Copy is not
            // caught; it propagates instead of becoming a failed Result.
            foreach (TaskItemData item in cloudTaskData.TaskItemDataList)
            {
                CopyFile(cloudTaskData, item.IRPath);
                CopyFile(cloudTaskData, item.DCPath);
                item.AttachmentList?.ForEach(attach =>
                {
                    CopyFile(cloudTaskData, attach.IRPath);
                    CopyFile(cloudTaskData, attach.DCPath);
                });
            }
            return new Result(true);
        }

        private void CopyFile(TaskData cloudTaskData, string file)
        {
            // A null or empty path means the item has no such image, and it is skipped rather than
            // copied.
            if (string.IsNullOrEmpty(file))
            {
                return;
            }
            // Only the file name is kept and existing files are overwritten. Two sources with the
            // same name in different folders therefore end up as one file, holding the later copy.
            File.Copy(file, Path.Combine(cloudTaskData.StorageDirectory, Path.GetFileName(file)), true);
        }
    }
}
