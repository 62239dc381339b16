/*
 * Uploads the items of an inspection task in two stages that call back into this class.
 * ZipTaskService zips the items and calls OnZipSuccess or OnZipFailed. Each zip is then queued on
 * UploadTaskService, whose workers call OnSynSuccess or OnSynFailed. Outcomes are recorded as
 * InspectDataIDs built from the item IDs and counted under syncLock. When successes plus failures
 * equal the item count, one final completion or failure is sent. Upload returns before any item
 * has finished.
 */
using PelriBex.Navitir.Cloud.Api;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelriBex.Navitir.Cloud.Service
{
    public class UploadTaskMultithreadService : IZipTaskListener, IUploadTaskListener
    {
        private List<InspectDataID> successList = new List<InspectDataID>();
        private List<InspectDataID> failedList = new List<InspectDataID>();
        /// <summary>
        /// Serializes the callbacks arriving from the zip stage and the upload workers.
        /// </summary>
        private readonly object syncLock = new object();
        private List<TaskItemData> taskItemDataList;
        private ISynTaskListener synTaskListener;
        private TaskID taskID;
        public void Upload(Ledger localLedger, TaskData taskData, List<TaskItemData> taskItemDataList, ISynTaskListener synTaskListener)
        {
            this.taskItemDataList = taskItemDataList;
            this.synTaskListener = synTaskListener;
            taskID = new TaskID(taskData.ID);
            synTaskListener.OnTaskBegin(taskID, GetInspectDataIDList());
            // Must exist before zipping starts, because OnZipSuccess uses it as soon as the first
            // item is zipped.
            uploadTaskService = new UploadTaskService(this);
            new ZipTaskService().Start(localLedger, taskData, taskItemDataList, this);
        }
        /// <summary>
        /// Assigned in Upload and used by OnZipSuccess.
        /// </summary>
        private UploadTaskService uploadTaskService;
        private List<InspectDataID> GetInspectDataIDList()
        {
            var list = new List<InspectDataID>();
            taskItemDataList.ForEach(a =>
            {
                list.Add(new InspectDataID(a.ID));
            });
            return list;
        }
        #region IZipTaskListener
        public void OnZipSuccess(TaskItemData taskItemData, ZipFilePath zipFilePath)
        {
            synTaskListener.OnTaskItemBegin(taskID, new InspectDataID(taskItemData.ID));
            // Runs without the lock and only queues the upload; the outcome comes back through
            // OnSynSuccess or OnSynFailed.
            uploadTaskService.Upload(taskItemData, zipFilePath);
        }

        public void OnZipFailed(TaskItemData taskItemData, string message)
        {
            lock (syncLock)
            {
                SynFaild(taskItemData, message);
                SynComplate();
            }
        }
        #endregion
        #region IUploadTaskListener
        public void OnSynSuccess(TaskItemData taskItemData)
        {
            lock (syncLock)
            {
                successList.Add(new InspectDataID(taskItemData.ID));
                synTaskListener.OnTaskItemSuccess(taskID, new InspectDataID(taskItemData.ID));
                // Processed count includes failures: with 4 items, 3 succeeded and 1 failed, this
                // reports (4, 4).
                synTaskListener.OnTaskProcess(taskID, taskItemDataList.Count, successList.Count + failedList.Count);
                SynComplate();
            }
        }

        public void OnSynFailed(TaskItemData taskItemData, string message)
        {
            lock (syncLock)
            {
                SynFaild(taskItemData, message);
                SynComplate();
            }
            
        }
        #endregion
        #region 私有方法
        /// <summary>
        /// Callers hold syncLock. An empty item list produces no callbacks, so no final
        /// notification is sent.
        /// </summary>
        private void SynComplate()
        {
            if (successList.Count + failedList.Count == taskItemDataList.Count)
            {
                // At least one success means OnComplate with both lists; otherwise OnFailed with
                // the localized sync-failure message.
                if (successList.Count > 0)
                {
                    synTaskListener.OnComplate(taskID, successList, failedList);
                }
                else
                {
                    synTaskListener.OnFailed(taskID, PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResSynFailed"));
                }
            }
        }
        /// <summary>
        /// Callers hold syncLock; records the failure, then reports the item and the updated
        /// progress.
        /// </summary>
        private void SynFaild(TaskItemData taskItemData, string message)
        {
            failedList.Add(new InspectDataID(taskItemData.ID));
            synTaskListener.OnTaskItemFailed(taskID, new InspectDataID(taskItemData.ID), message);
            synTaskListener.OnTaskProcess(taskID, taskItemDataList.Count, successList.Count + failedList.Count);
        }
        #endregion
    }
}
