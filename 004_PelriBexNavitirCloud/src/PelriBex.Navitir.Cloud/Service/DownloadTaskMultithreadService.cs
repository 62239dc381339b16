/*
 * Downloads the inspection items of one cloud task into local storage, with at most two item
 * downloads running at once. Download first saves the task's own information. If that fails, it
 * reports the failure and returns at once without starting any item. Otherwise it queues one task
 * per item, waits for all of them and reports the success and failure lists. Each item task
 * downloads the item's files. Then, under a static lock, it saves the item in a shared unit of
 * work and copies the files into the task's storage folder, committing only if both steps succeed.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Cloud.Api;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.ThreadExt;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Helper;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace PelriBex.Navitir.Cloud.Service
{
    public class DownloadTaskMultithreadService
    {
        #region Private Fields

        /// <summary>
        /// Passed to the scheduler in the constructor; it is the highest number of item tasks that
        /// run concurrently.
        /// </summary>
        private const int THREADCOUNT = 2;
        /// <summary>
        /// Static, so it serializes save-and-copy across every instance. It also guards the success
        /// and failure lists.
        /// </summary>
        private static object objLock = new object();

        private List<TaskItemData> taskItemDataList;
        private TaskData cloudTaskData;
        private ISynTaskListener synTaskListener;

        private TaskFactory fac;
        private ITaskRepository taskRepository = IoCHelper.GetInstance<ITaskRepository>();
        /// <summary>
        /// Shared by all item tasks, which is why Begin, Commit and Rollback happen only inside the
        /// lock.
        /// </summary>
        private IUnitOfWork unitWork = IoCHelper.GetInstance<IUnitOfWork>();
        /// <summary>
        /// Filled only under objLock by the workers. Download reads the lists after WaitAll, when
        /// no task is still running.
        /// </summary>
        private List<InspectDataID> successList = new List<InspectDataID>();
        private List<InspectDataID> failedList = new List<InspectDataID>();

        #endregion

        #region Public Constructors

        public DownloadTaskMultithreadService()
        {
            LimitedConcurrencyLevelTaskScheduler schedulerPair = new LimitedConcurrencyLevelTaskScheduler(THREADCOUNT);
            fac = new TaskFactory(schedulerPair);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the repository's own failed result when saving the task information fails.
        /// Otherwise it returns success if at least one item was stored. For example, 2 items that
        /// both fail return Result(false) with the ResSynFailed message.
        /// </summary>
        public Result Download(List<TaskItemData> taskItemDataList, TaskData cloudTaskData, ISynTaskListener synTaskListener)
        {
            this.taskItemDataList = taskItemDataList;
            this.cloudTaskData = cloudTaskData;
            this.synTaskListener = synTaskListener;

            // Saving the task info is outside any unit of work here, so it is not rolled back when
            // every item later fails.
            Result res = taskRepository.SaveTaskInfo(cloudTaskData);
            if (res.IsSuccess)
            {
                synTaskListener.OnTaskBegin(new TaskID(cloudTaskData.ID), GetInspectDataIDList());
                List<Task> taskList = new List<Task>();
                for (int i = 0; i < taskItemDataList.Count; i++)
                {
                    taskList.Add(DownloadTaskItemFileToCache(taskItemDataList[i]));
                }
                // If a task throws, for example from a listener callback, WaitAll throws an
                // AggregateException and OnComplate is skipped.
                Task.WaitAll(taskList.ToArray());
                synTaskListener.OnComplate(new TaskID(cloudTaskData.ID), successList, failedList);
                if (successList.Count > 0)
                {
                    return new Result(true);
                }
                else
                {
                    return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResSynFailed") };
                }
            }
            else
            {
                synTaskListener.OnFailed(new TaskID(cloudTaskData.ID), res.Message);
                return res;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Begin, progress and success events use the item's TaskID, while the download call gets
        /// the cloud task object itself.
        /// </summary>
        private Task DownloadTaskItemFileToCache(TaskItemData taskItem)
        {
            return fac.StartNew(obj =>
            {
                TaskItemData taskItemData = obj as TaskItemData;
                synTaskListener.OnTaskItemBegin(new TaskID(taskItemData.TaskID), new InspectDataID(taskItemData.ID));
                // Runs outside the lock, so up to two downloads can overlap. Only the save and the
                // copy are serialized.
                var res = TaskCloudApi.DownloadItemData(cloudTaskData, taskItem);
                if (res.IsSuccess)
                {
                    lock (objLock)
                    {
                        unitWork.Begin();
                        if (taskRepository.SaveItem(taskItemData).IsSuccess)
                        {
                            // The copy happens between the save and the commit, so a failed copy
                            // also rolls back the saved item.
                            if (CopyFile(cloudTaskData, taskItemData))
                            {
                                unitWork.Commit();
                                successList.Add(new InspectDataID(taskItemData.ID));
                                synTaskListener.OnTaskItemSuccess(new TaskID(taskItemData.TaskID), new InspectDataID(taskItemData.ID));
                            }
                            else
                            {
                                unitWork.Rollback();
                                failedList.Add(new InspectDataID(taskItemData.ID));
                                synTaskListener.OnTaskItemFailed(new TaskID(taskItemData.TaskID), new InspectDataID(taskItemData.ID), LanguageUtil.GetLanguageStr("ResSynFailed"));
                            }
                        }
                        else
                        {
                            unitWork.Rollback();
                            failedList.Add(new InspectDataID(taskItemData.ID));
                            synTaskListener.OnTaskItemFailed(new TaskID(taskItemData.TaskID), new InspectDataID(taskItemData.ID), LanguageUtil.GetLanguageStr("ResSynFailed"));
                        }
                    }                    
                }
                else
                {
                    // Only the list update is locked; the listener callback runs outside the lock.
                    lock (objLock)
                    {
                        failedList.Add(new InspectDataID(taskItemData.ID));
                    }
                    synTaskListener.OnTaskItemFailed(new TaskID(taskItemData.TaskID), new InspectDataID(taskItemData.ID), res.Message);
                }                
                int processedCount;
                // The snapshot is taken under the lock but reported after it is released, so
                // progress callbacks from two tasks can arrive out of order.
                lock (objLock)
                {
                    processedCount = successList.Count + failedList.Count;
                }
                synTaskListener.OnTaskProcess(new TaskID(taskItemData.TaskID), taskItemDataList.Count, processedCount);
            }, taskItem);
        }


        /// <summary>
        /// The storage folder comes from the task, not the item, so all items share one folder and
        /// one "_bak" folder. Running this under the caller's lock keeps two items from using that
        /// backup at once.
        /// </summary>
        private bool CopyFile(TaskData cloudTaskData, TaskItemData taskItemData)
        {
            string storageDirectory = cloudTaskData.StorageDirectory;
            string localBackupDir = storageDirectory + "_bak";           
            try
            {
                if (!Directory.Exists(storageDirectory))
                {
                    Directory.CreateDirectory(storageDirectory);
                }
                if (Directory.Exists(localBackupDir))
                {
                    // Clears any leftover backup so the folder holds only this item's files.
                    Directory.Delete(localBackupDir, true);
                }
                Directory.CreateDirectory(localBackupDir);
                string localIrFile = Path.Combine(storageDirectory, Path.GetFileName(taskItemData.IRPath));
                string localDcFile = Path.Combine(storageDirectory, Path.GetFileName(taskItemData.DCPath));
                // Derived by replacing ".jpg" in the IR file name, case-sensitively: "a.jpg" gives
                // "a.dat". A name without ".jpg" stays the same, so the ".dat" entry is then the
                // IR file itself. The ".dat" file is only backed up and restored here, never
                // copied from the download.
                string localDatFileName = Path.GetFileName(taskItemData.IRPath).Replace(".jpg", ".dat");
                string localDatFile = Path.Combine(storageDirectory, localDatFileName);
                // Files missing from the storage folder are simply not backed up.
                if (File.Exists(localIrFile))
                {
                    File.Copy(localIrFile, Path.Combine(localBackupDir, Path.GetFileName(taskItemData.IRPath)), true);
                }
                if (File.Exists(localDcFile))
                {
                    File.Copy(localDcFile, Path.Combine(localBackupDir, Path.GetFileName(taskItemData.DCPath)), true);
                }

                if (File.Exists(localDatFile))
                {
                    File.Copy(localDatFile, Path.Combine(localBackupDir, localDatFileName), true);
                }
                taskItemData.AttachmentList?.ForEach(ex =>
                {
                    string localExIrFile = Path.Combine(storageDirectory, Path.GetFileName(ex.IRPath));
                    string localExDcFile = Path.Combine(storageDirectory, Path.GetFileName(ex.DCPath));                    
                    if (File.Exists(localExIrFile))
                    {
                        File.Copy(localExIrFile, Path.Combine(localBackupDir, Path.GetFileName(ex.IRPath)), true);
                    }
                    if (File.Exists(localExDcFile))
                    {
                        File.Copy(localExDcFile, Path.Combine(localBackupDir, Path.GetFileName(ex.DCPath)), true);
                    }
                });

                // Copies from the item's IRPath and DCPath as set after the download call. Each
                // target keeps only the file name.
                File.Copy(taskItemData.IRPath, Path.Combine(storageDirectory, Path.GetFileName(taskItemData.IRPath)), true);
                File.Copy(taskItemData.DCPath, Path.Combine(storageDirectory, Path.GetFileName(taskItemData.DCPath)), true);
                taskItemData.AttachmentList?.ForEach(ex =>
                {
                    File.Copy(ex.IRPath, Path.Combine(storageDirectory, Path.GetFileName(ex.IRPath)), true);
                    File.Copy(ex.DCPath, Path.Combine(storageDirectory, Path.GetFileName(ex.DCPath)), true);
                });

                // Success means the backup is no longer needed.
                if (Directory.Exists(localBackupDir))
                {
                    Directory.Delete(localBackupDir, true);
                }
                return true;
            }
            catch
            {
                // Restores every backed-up file, including the ".dat" file, over partly copied
                // ones. Newly copied files with no backup stay in place. The exception is
                // swallowed and the method returns false.
                if (Directory.Exists(localBackupDir))
                {
                    string localIrFile = Path.Combine(localBackupDir, Path.GetFileName(taskItemData.IRPath));
                    string localDcFile = Path.Combine(localBackupDir, Path.GetFileName(taskItemData.DCPath));
                    string localDatFileName = Path.GetFileName(taskItemData.IRPath).Replace(".jpg", ".dat");
                    string localDatFile = Path.Combine(localBackupDir, localDatFileName);
                    if (File.Exists(localIrFile))
                    {
                        File.Copy(localIrFile, Path.Combine(storageDirectory, Path.GetFileName(taskItemData.IRPath)), true);
                    }
                    if (File.Exists(localDcFile))
                    {
                        File.Copy(localDcFile, Path.Combine(storageDirectory, Path.GetFileName(taskItemData.DCPath)), true);
                    }
                    if (File.Exists(localDatFile))
                    {
                        File.Copy(localDatFile, Path.Combine(storageDirectory, localDatFileName), true);
                    }
                    taskItemData.AttachmentList?.ForEach(ex =>
                    {
                        string localExIrFile = Path.Combine(localBackupDir, Path.GetFileName(ex.IRPath));
                        string localExDcFile = Path.Combine(localBackupDir, Path.GetFileName(ex.DCPath));
                        if (File.Exists(localExIrFile))
                        {
                            File.Copy(localExIrFile, Path.Combine(storageDirectory, Path.GetFileName(ex.IRPath)), true);
                        }
                        if (File.Exists(localExDcFile))
                        {
                            File.Copy(localExDcFile, Path.Combine(storageDirectory, Path.GetFileName(ex.DCPath)), true);
                        }
                    });
                }
            }
            return false;
        }
        /// <summary>
        /// The IDs keep the order of the item list passed to Download.
        /// </summary>
        private List<InspectDataID> GetInspectDataIDList()
        {
            List<InspectDataID> inspectDataIDList = new List<InspectDataID>();
            taskItemDataList.ForEach(item => inspectDataIDList.Add(new InspectDataID(item.ID)));
            return inspectDataIDList;
        }
        #endregion
    }
}
