/*
 * Downloads the inspection items of one device task into local storage and the task repository.
 * Items run in parallel on a scheduler limited to two threads. SynToLocal saves the task record
 * and starts one worker per item. Each worker pulls the item's files from the device through a
 * handler chosen by version, maps the item's point ID onto the local ledger, then saves the row
 * and copies the files inside one unit of work. Outcomes collect in the success and failed lists,
 * failed items get one retry round, and the listener receives begin, per-item, progress and
 * completion events.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Device.Cache;
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Device.Service;
using PelriBex.Navitir.Device.Service.Handler;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure;
using PelriBex.XCloud.Infrastructure.ThreadExt;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Helper;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace PelriBex.Navitir.Device.Service
{
    using File = System.IO.File;
    /// <summary>
    /// Per-run state lives in fields that SynToLocal fills before any worker starts, so the worker
    /// lambdas read the task, ledger, device and listener from the instance instead of from
    /// parameters.
    /// </summary>
    public class SynDeviceTaskMultithreadService
    {
        /// <summary>
        /// 任务同步线程数
        /// </summary>
        const int THREADCOUNT = 2;

        /// <summary>
        /// The scheduler caps concurrent item workers at THREADCOUNT (2). With 5 items, at most two
        /// run at once and the other three wait in its queue.
        /// </summary>
        TaskFactory fac;

        /// <summary>
        /// Set by SynToLocal. Its count is the total reported in progress events, and TrySyn looks
        /// retry items up in it by ID.
        /// </summary>
        List<TaskItemData> taskItemDataList;
        TaskData deviceTaskData;
        Ledger localLedger;
        TaskID taskID;
        DeviceID deviceID;

        /// <summary>
        /// Resolved from the IoC container when the instance is constructed, not per call.
        /// </summary>
        ITaskRepository taskRepository = IoCHelper.GetInstance<ITaskRepository>();

        /// <summary>
        /// Brackets each item's row save and file copy, so both are committed or both are rolled
        /// back.
        /// </summary>
        IUnitOfWork unitWork = IoCHelper.GetInstance<IUnitOfWork>();

        ISynDeviceTaskListener synDeviceTaskListener;

        /// <summary>
        /// IDs of items whose row and files were both stored. Its count decides SynToLocal's result
        /// and is reported in progress events.
        /// </summary>
        List<InspectDataID> successList = new List<InspectDataID>();

        /// <summary>
        /// IDs of failed items, holding at most one entry per ID. An entry is removed when a retry
        /// of that item succeeds.
        /// </summary>
        List<InspectDataID> failedList = new List<InspectDataID>();

        public SynDeviceTaskMultithreadService()
        {
            // Each instance builds its own scheduler, so the two-thread limit applies per
            // instance.
            fac = new TaskFactory(new LimitedConcurrencyLevelTaskScheduler(THREADCOUNT));
        }

        /// <summary>
        /// If the task record cannot be saved, the repository's failure is returned unchanged and
        /// no item is processed. Otherwise the call succeeds when at least one item ends in
        /// successList: with 4 items, 3 stored and 1 still failing after the retry, the result is
        /// success.
        /// </summary>
        public Result SynToLocal(List<TaskItemData> taskItemDataList, TaskData deviceTaskData, Ledger localLedger, DeviceID deviceID, ISynDeviceTaskListener synDeviceTaskListener)
        {
            this.taskItemDataList = taskItemDataList;
            this.deviceTaskData = deviceTaskData;
            this.taskID = new TaskID(deviceTaskData.ID);
            this.localLedger = localLedger;
            this.deviceID = deviceID;
            this.synDeviceTaskListener = synDeviceTaskListener;
            // The task is linked to the local ledger before it is saved, so the stored record
            // carries the ledger ID.
            deviceTaskData.LedgerID = localLedger.ID;
            Result saveTask = taskRepository.SaveTaskInfo(deviceTaskData);
            if (saveTask.IsSuccess)
            {
                // The full item ID list is sent before any per-item event, so the listener knows
                // the total up front.
                synDeviceTaskListener.OnTaskBegin(taskID, deviceID, GetTaskItemIDList());
                //设备数据同步
                List<Task> taskList = new List<Task>();
                for (int i = 0; i < taskItemDataList.Count; i++)
                {
                    taskList.Add(SynTaskItemToLocal(taskItemDataList[i]));
                }
                // All first-pass items must finish before TrySyn reads failedList, so the retry
                // round sees every first-pass failure.
                Task.WaitAll(taskList.ToArray());
                TrySyn();
                synDeviceTaskListener.OnComplate(taskID, deviceID, successList, failedList);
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
                // The listener is told the task failed with the repository's message, and no begin
                // event was sent.
                synDeviceTaskListener.OnFailed(taskID, deviceID, saveTask.Message);
                return saveTask;
            }
        }

        /// <summary>
        /// Schedules one item on the limited scheduler, passing the item as task state. The
        /// returned task completes after that item's progress event.
        /// </summary>
        Task SynTaskItemToLocal(TaskItemData taskItem)
        {
            return fac.StartNew((obj) =>
            {
                TaskItemData taskItemData = obj as TaskItemData;
                InspectDataID inspectDataID = new InspectDataID(taskItemData.ID);
                synDeviceTaskListener.OnTaskItemBegin(taskID, deviceID, inspectDataID);
                Result synTaskItem = SynTaskItemFileToCache(taskItemData, deviceID);
                if (synTaskItem.IsSuccess)
                {
                    // Finds the local ledger point whose own ID, or any of its related IDs, equals
                    // the device item's point ID. When one is found, the item is rewritten to
                    // carry the local point's ID; otherwise the device's point ID is saved as it
                    // is.
                    InspectionPoint point = localLedger.InspectionPointList.Find((InspectionPoint a) =>
                    {
                        return string.Equals(a.ID, taskItemData.PointID) || (a.RelationIDList != null && a.RelationIDList.Exists((string b) => { return string.Equals(b, taskItemData.PointID); }));
                    });
                    //查找并替换ID
                    if (point != null)
                    {
                        taskItemData.PointID = point.ID;
                    }
                    // objLock is static, so only one item at a time, across all instances, runs
                    // this save-and-copy block. This also keeps CopyFile's shared backup folder
                    // from being used by two items at once.
                    lock (objLock)
                    {
                        unitWork.Begin();
                        // The database row is written first. Commit runs only if the file copy
                        // also succeeds; otherwise the row is rolled back and the item is marked
                        // failed.
                        if (taskRepository.SaveItem(taskItemData).IsSuccess)
                        {
                            if (CopyFile(deviceTaskData, taskItemData))
                            {
                                unitWork.Commit();
                                successList.Add(inspectDataID);
                                // Clears any earlier failure for this ID, so an item that succeeds
                                // on retry is not reported in both lists.
                                DeleteFailed(inspectDataID);
                                synDeviceTaskListener.OnTaskItemSuccess(taskID, deviceID, inspectDataID);
                            }
                            else
                            {
                                unitWork.Rollback();
                                AddFailed(inspectDataID);
                                synDeviceTaskListener.OnTaskItemFailed(taskID, deviceID, inspectDataID, LanguageUtil.GetLanguageStr("ResSynFailed"));
                            }
                        }
                        else
                        {
                            unitWork.Rollback();
                            AddFailed(inspectDataID);
                            synDeviceTaskListener.OnTaskItemFailed(taskID, deviceID, inspectDataID, LanguageUtil.GetLanguageStr("ResSynFailed"));
                        }
                    }
                }
                else
                {
                    // A handler failure skips the unit of work entirely, and the handler's own
                    // message is passed on to the listener.
                    lock (objLock)
                    {
                        AddFailed(inspectDataID);
                    }
                    synDeviceTaskListener.OnTaskItemFailed(taskID, deviceID, inspectDataID, synTaskItem.Message);
                }
                // Sent after the outcome is recorded, with the total item count and the current
                // success count, for example 10 and 4 once four items have succeeded.
                synDeviceTaskListener.OnTaskProcess(taskID, deviceID, taskItemDataList.Count, successList.Count);
            }, taskItem);
        }

        /// <summary>
        /// Overwrites the item's main and attachment files in the task's storage directory with the
        /// downloaded copies, first backing up any files they replace. Returns true when all copies
        /// succeed. On any exception it puts the backed-up files back and returns false.
        /// </summary>
        bool CopyFile(TaskData deviceTaskData, TaskItemData taskItemData)
        {
            string storageDirectory = deviceTaskData.StorageDirectory;
            // The backup folder sits beside the storage directory: Tasks/T1 uses Tasks/T1_bak.
            string localBackupDir = storageDirectory + "_bak";
            try
            {
                if (!Directory.Exists(storageDirectory))
                {
                    Directory.CreateDirectory(storageDirectory);
                }
                // Any backup folder left from an earlier item is deleted, so the folder holds only
                // this item's originals.
                if (Directory.Exists(localBackupDir))
                {
                    Directory.Delete(localBackupDir, true);
                }
                Directory.CreateDirectory(localBackupDir);
                //备份
                string irPath = Path.Combine(storageDirectory, Path.GetFileName(taskItemData.IRPath));
                // Targets keep only the source's file name. An existing target is copied into the
                // backup before it is overwritten.
                string dcPath = Path.Combine(storageDirectory, Path.GetFileName(taskItemData.DCPath));
                if (File.Exists(irPath))
                {
                    File.Copy(irPath, Path.Combine(localBackupDir, Path.GetFileName(taskItemData.IRPath)), true);
                }
                if (File.Exists(dcPath))
                {
                    File.Copy(dcPath, Path.Combine(localBackupDir, Path.GetFileName(taskItemData.DCPath)), true);
                }
                //附件备份
                taskItemData.AttachmentList?.ForEach((AttachData ex) =>
                {
                    string irAttach = Path.Combine(storageDirectory, Path.GetFileName(ex.IRPath));
                    string dcAtatch = Path.Combine(storageDirectory, Path.GetFileName(ex.DCPath));
                    if (File.Exists(irAttach))
                    {
                        File.Copy(irAttach, Path.Combine(localBackupDir, Path.GetFileName(ex.IRPath)), true);
                    }
                    if (File.Exists(dcAtatch))
                    {
                        File.Copy(dcAtatch, Path.Combine(localBackupDir, Path.GetFileName(ex.DCPath)), true);
                    }
                });
                //主数据覆盖
                File.Copy(taskItemData.IRPath, Path.Combine(storageDirectory, Path.GetFileName(taskItemData.IRPath)), true);
                File.Copy(taskItemData.DCPath, Path.Combine(storageDirectory, Path.GetFileName(taskItemData.DCPath)), true);
                //附件覆盖
                taskItemData.AttachmentList?.ForEach((AttachData ex) =>
                {
                    File.Copy(ex.IRPath, Path.Combine(storageDirectory, Path.GetFileName(ex.IRPath)), true);
                    File.Copy(ex.DCPath, Path.Combine(storageDirectory, Path.GetFileName(ex.DCPath)), true);
                });
                // Reached only after every overwrite succeeded, so the backup is no longer needed.
                if (Directory.Exists(localBackupDir))
                {
                    Directory.Delete(localBackupDir, true);
                }
                return true;
            }
            catch
            {
                // Restores each backed-up file over any partial copy in the storage directory.
                // Files that had no original before the overwrite stay as they were copied.
                if (Directory.Exists(localBackupDir))
                {
                    string irBack = Path.Combine(localBackupDir, Path.GetFileName(taskItemData.IRPath));
                    string dcBack = Path.Combine(localBackupDir, Path.GetFileName(taskItemData.DCPath));
                    if (File.Exists(irBack))
                    {
                        File.Copy(irBack, Path.Combine(storageDirectory, Path.GetFileName(taskItemData.IRPath)), true);
                    }
                    if (File.Exists(dcBack))
                    {
                        File.Copy(dcBack, Path.Combine(storageDirectory, Path.GetFileName(taskItemData.DCPath)), true);
                    }
                    //附件恢复
                    taskItemData.AttachmentList?.ForEach((AttachData ex) =>
                    {
                        string irAttach = Path.Combine(localBackupDir, Path.GetFileName(ex.IRPath));
                        string dcAtatch = Path.Combine(localBackupDir, Path.GetFileName(ex.DCPath));
                        if (File.Exists(irAttach))
                        {
                            File.Copy(irAttach, Path.Combine(storageDirectory, Path.GetFileName(ex.IRPath)), true);
                        }
                        if (File.Exists(dcAtatch))
                        {
                            File.Copy(dcAtatch, Path.Combine(storageDirectory, Path.GetFileName(ex.DCPath)), true);
                        }
                    });
                }
            }
            return false;
        }

        /// <summary>
        /// Picks a transfer handler from the device's configured version and connection type.
        /// Version 3 over WiFi uses the zip handler, and version 2 or 3 over any other connection
        /// uses the default handler. Any other number, such as 4, or a non-numeric version returns
        /// a version mismatch result. A device missing from the model manager, or one without
        /// config, is reported as disconnected.
        /// </summary>
        Result SynTaskItemFileToCache(TaskItemData taskItemData, DeviceID deviceID)
        {
            PelriBex.Navitir.Device.Model.DeviceModel device = DeviceModelManager.GetDeviceModel(deviceID.ID);
            if (device == null || device.Config == null)
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }
            ISynTaskHandler synHandler;
            int iver = 0;
            if (int.TryParse(device.Config.Version, out iver))
            {
                if (iver == 3 && device.ConnectType == ConnectType.WiFi)
                {
                    synHandler = new SynTaskZipHandlerImpl();
                }
                else if (iver == 2 || iver == 3)
                {
                    synHandler = new SynTaskDefaultHandlerImpl();
                }
                else
                {
                    return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResVersionNotMatching") };
                }
            }
            else
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResVersionNotMatching") };
            }
            // The handler's result is returned unchanged; on failure its message reaches the
            // listener.
            return synHandler.SynToLocal(taskItemData, deviceID);
        }

        /// <summary>
        /// Builds the IDs in the same order as taskItemDataList.
        /// </summary>
        List<InspectDataID> GetTaskItemIDList()
        {
            List<InspectDataID> inspectDataIDList = new List<InspectDataID>();
            taskItemDataList.ForEach((TaskItemData item) =>
            {
                inspectDataIDList.Add(new InspectDataID(item.ID));
            });
            return inspectDataIDList;
        }

        /// <summary>
        /// Runs one retry round over a snapshot of failedList, because workers add to and remove
        /// from failedList while the round runs. Items that fail again stay in the list and are
        /// reported as failed in OnComplate.
        /// </summary>
        void TrySyn()
        {
            if (failedList.Count > 0)
            {
                List<Task> taskList = new List<Task>();
                List<InspectDataID> retryList = new List<InspectDataID>(failedList);
                for (int i = 0; i < retryList.Count; i++)
                {
                    // Find runs the lambda synchronously inside the loop, so it reads retryList[i]
                    // for the current i.
                    TaskItemData taskItemData = taskItemDataList.Find((TaskItemData a) => { return a.ID == retryList[i].ID; });
                    taskList.Add(SynTaskItemToLocal(taskItemData));
                }
                Task.WaitAll(taskList.ToArray());
            }
        }

        /// <summary>
        /// Matches by ID string rather than by reference, because a retry creates a new
        /// InspectDataID for the same item. Callers hold objLock.
        /// </summary>
        void DeleteFailed(InspectDataID inspectDataID)
        {
            InspectDataID dataId = failedList.Find((InspectDataID a) => { return string.Equals(a.ID, inspectDataID.ID); });
            if (dataId != null)
            {
                failedList.Remove(dataId);
            }
        }
        /// <summary>
        /// Adds only when no entry with the same ID exists, so an item that fails in both rounds
        /// appears once.
        /// </summary>
        void AddFailed(InspectDataID inspectDataID)
        {
            InspectDataID dataId = failedList.Find((InspectDataID a) => { return string.Equals(a.ID, inspectDataID.ID); });
            if (dataId == null)
            {
                failedList.Add(inspectDataID);
            }
        }
        /// <summary>
        /// Static, so this lock is shared by every instance of the class.
        /// </summary>
        static object objLock = new object();
    }
}
