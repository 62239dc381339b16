/*
 * Downloads the daily inspection records of one cloud ledger and stores them under the matching
 * local ledger, with at most two downloads running at once. Download keeps its arguments in
 * instance fields, announces the record IDs to the listener, queues one task per record and waits
 * for all of them. Each task downloads the record's files. Then, under a static lock, it maps the
 * record's point onto the local ledger, saves the record in a unit of work and copies the files,
 * committing only when both the save and the copy succeed. CopyFile backs up the files already in
 * the storage folder and restores them if a copy throws.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Cloud.Api;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.ThreadExt;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Daily.Repository;
using NORVAVAN.PdmIR.Domain.Helper;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace PelriBex.Navitir.Cloud.Service
{
    public class DownloadDailyMultithreadService
    {
        #region Private Fields

        /// <summary>
        /// Passed to the scheduler in the constructor; it is the highest number of record tasks
        /// that run at the same time.
        /// </summary>
        private const int THREADCOUNT = 2;
        /// <summary>
        /// Static, so it serializes the save-and-copy step across every instance of this class. It
        /// also guards the success and failure lists.
        /// </summary>
        private static object objLock = new object();

        private TaskFactory fac;
        /// <summary>
        /// Filled by the worker tasks only while holding objLock. Download reads the lists without
        /// the lock, and only after all tasks have finished.
        /// </summary>
        private List<InspectDataID> successList = new List<InspectDataID>();
        private List<InspectDataID> failedList = new List<InspectDataID>();
        private Ledger cloudLedger;
        private Ledger localLedger;
        private List<DailyInspectData> dailyInspectDataList;
        private ISynDailyListener synDailyListener;

        private ILedgerDailyRepository ledgerDailyRepository = IoCHelper.GetInstance<ILedgerDailyRepository>();
        /// <summary>
        /// One unit of work is shared by all the tasks of this instance, which is why Begin, Commit
        /// and Rollback happen only inside the lock.
        /// </summary>
        private IUnitOfWork unitWork = IoCHelper.GetInstance<IUnitOfWork>();

        #endregion

        #region Public Constructors

        public DownloadDailyMultithreadService()
        {
            // Tasks started through fac queue on this scheduler, so extra records wait until one
            // of the two slots is free.
            LimitedConcurrencyLevelTaskScheduler schedulerPair = new LimitedConcurrencyLevelTaskScheduler(THREADCOUNT);
            fac = new TaskFactory(schedulerPair);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Blocks until every record has been handled. It reports success if at least one record
        /// was stored. For example, 3 records with 1 success and 2 failures return Result(true). An
        /// empty list returns Result(false) with the ResSynFailed message.
        /// </summary>
        public Result Download(Ledger cloudLedger, Ledger localLedger, List<DailyInspectData> dailyInspectDataList, ISynDailyListener synDailyListener)
        {
            this.cloudLedger = cloudLedger;
            this.localLedger = localLedger;
            this.dailyInspectDataList = dailyInspectDataList;
            this.synDailyListener = synDailyListener;

            // The listener learns the full ID list before any record task starts.
            this.synDailyListener.OnDailyBegin(new LedgerID(cloudLedger.ID), GetDailyItemIDList());
            List<Task> taskList = new List<Task>();
            for (int i = 0; i < dailyInspectDataList.Count; i++)
            {
                taskList.Add(SynDailyItemToLocal(dailyInspectDataList[i]));
            }
            // If any task throws, for example from a listener callback, WaitAll throws an
            // AggregateException and OnComplate is not reached.
            Task.WaitAll(taskList.ToArray());
            synDailyListener.OnComplate(new LedgerID(cloudLedger.ID), successList, failedList);
            if (successList.Count > 0)
            {
                return new Result(true);
            }
            else
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResSynFailed") };
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// The record is passed as the task's state object and cast back inside the lambda.
        /// </summary>
        private Task SynDailyItemToLocal(DailyInspectData dailyInspectData)
        {
            return fac.StartNew(obj =>
            {
                DailyInspectData dailyItemData = obj as DailyInspectData;
                synDailyListener.OnInspectDataBegin(new LedgerID(cloudLedger.ID), new InspectDataID(dailyItemData.ID));
                // The download runs outside the lock, so two downloads can overlap. Only the local
                // save and the file copy are serialized.
                var res = LedgerDailyCloudApi.DownloadInspectDataFile(dailyItemData);
                if (res.IsSuccess)
                {
                    lock (objLock)
                    {
                        //设置PoIntID
                        InspectionPoint inspectionPoint = localLedger.InspectionPointList.Find(point => (string.Equals(point.ID, dailyItemData.PointID)) || (point.RelationIDList != null && point.RelationIDList.Exists(relationID => string.Equals(relationID, dailyItemData.PointID))));
                        if (inspectionPoint != null)
                        {
                            dailyItemData.PointID = inspectionPoint.ID;
                        }
                        unitWork.Begin();
                        if (ledgerDailyRepository.SaveDailyItem(dailyItemData, new LedgerID(localLedger.ID)).IsSuccess)
                        {
                            // The files are copied after the save but before the commit, so a
                            // failed copy rolls back the saved record as well.
                            if (CopyFile(dailyItemData))
                            {
                                unitWork.Commit();
                                successList.Add(new InspectDataID(dailyItemData.ID));
                                synDailyListener.OnInspectDataSuccess(new LedgerID(cloudLedger.ID), new InspectDataID(dailyItemData.ID));
                            }
                            else
                            {
                                unitWork.Rollback();
                                failedList.Add(new InspectDataID(dailyItemData.ID));
                                synDailyListener.OnInspectDataFailed(new LedgerID(cloudLedger.ID), new InspectDataID(dailyItemData.ID), LanguageUtil.GetLanguageStr("ResSynFailed"));
                            }
                        }
                        else
                        {
                            unitWork.Rollback();
                            failedList.Add(new InspectDataID(dailyItemData.ID));
                            synDailyListener.OnInspectDataFailed(new LedgerID(cloudLedger.ID), new InspectDataID(dailyItemData.ID), LanguageUtil.GetLanguageStr("ResSynFailed"));
                        }
                    }                                                    
                }
                else
                {
                    // Only the list update needs the lock; the listener is called outside it.
                    lock (objLock)
                    {
                        failedList.Add(new InspectDataID(dailyItemData.ID));
                    }
                    synDailyListener.OnInspectDataFailed(new LedgerID(cloudLedger.ID), new InspectDataID(dailyItemData.ID), res.Message);
                }
                int processedCount;
                // The count is read under the lock but reported after leaving it. Two tasks can
                // therefore report their counts in reverse order, such as 2 before 1.
                lock (objLock)
                {
                    processedCount = successList.Count + failedList.Count;
                }
                synDailyListener.OnDailyProcess(new LedgerID(cloudLedger.ID), dailyInspectDataList.Count, processedCount);
            }, dailyInspectData);
        }

        /// <summary>
        /// Returns true only when every copy succeeds; any exception leads to false. For a
        /// StorageDirectory of "D:\data\L1", the backup folder is "D:\data\L1_bak".
        /// </summary>
        private bool CopyFile(DailyInspectData dailyInspectData)
        {
            string storageDirectory = dailyInspectData.StorageDirectory;
            string localBackupDir = storageDirectory + "_bak";
            try
            {
                if (!Directory.Exists(storageDirectory))
                {
                    Directory.CreateDirectory(storageDirectory);
                }
                // A leftover backup folder is deleted, so it holds only the files of the current
                // record.
                if (Directory.Exists(localBackupDir))
                {
                    Directory.Delete(localBackupDir, true);
                }
                Directory.CreateDirectory(localBackupDir);
                string localIrFile = Path.Combine(storageDirectory, Path.GetFileName(dailyInspectData.IRPath));
                string localDcFile = Path.Combine(storageDirectory, Path.GetFileName(dailyInspectData.DCPath));
                // Only files that already exist in the storage folder are backed up. On a first
                // download there may be nothing to back up.
                if (File.Exists(localIrFile))
                {
                    File.Copy(localIrFile, Path.Combine(localBackupDir, Path.GetFileName(dailyInspectData.IRPath)), true);
                }
                if (File.Exists(localDcFile))
                {
                    File.Copy(localDcFile, Path.Combine(localBackupDir, Path.GetFileName(dailyInspectData.DCPath)), true);
                }
                dailyInspectData.AttachmentList?.ForEach(ex =>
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
                // Sources are the IRPath and DCPath values as they stand after the download call.
                // Each target keeps only the file name, placed in the storage folder.
                File.Copy(dailyInspectData.IRPath, Path.Combine(storageDirectory, Path.GetFileName(dailyInspectData.IRPath)), true);
                File.Copy(dailyInspectData.DCPath, Path.Combine(storageDirectory, Path.GetFileName(dailyInspectData.DCPath)), true);
                dailyInspectData.AttachmentList?.ForEach(ex =>
                {
                    File.Copy(ex.IRPath, Path.Combine(storageDirectory, Path.GetFileName(ex.IRPath)), true);
                    File.Copy(ex.DCPath, Path.Combine(storageDirectory, Path.GetFileName(ex.DCPath)), true);
                });

                // After a successful copy the backup is no longer needed and is removed.
                if (Directory.Exists(localBackupDir))
                {
                    Directory.Delete(localBackupDir, true);
                }
                return true;
            }
            catch
            {
                // Backed-up files are copied back over partly written ones. Files that had no
                // backup stay as they were copied. The exception is swallowed and the method falls
                // through to return false.
                if (Directory.Exists(localBackupDir))
                {
                    string localIrFile = Path.Combine(localBackupDir, Path.GetFileName(dailyInspectData.IRPath));
                    string localDcFile = Path.Combine(localBackupDir, Path.GetFileName(dailyInspectData.DCPath));
                    if (File.Exists(localIrFile))
                    {
                        File.Copy(localIrFile, Path.Combine(storageDirectory, Path.GetFileName(dailyInspectData.IRPath)), true);
                    }
                    if (File.Exists(localDcFile))
                    {
                        File.Copy(localDcFile, Path.Combine(storageDirectory, Path.GetFileName(dailyInspectData.DCPath)), true);
                    }
                    dailyInspectData.AttachmentList?.ForEach(ex =>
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
        /// The IDs come out in the same order as the record list.
        /// </summary>
        private List<InspectDataID> GetDailyItemIDList()
        {
            List<InspectDataID> inspectDataIDList = new List<InspectDataID>();
            dailyInspectDataList.ForEach(item => inspectDataIDList.Add(new InspectDataID(item.ID)));
            return inspectDataIDList;
        }

        #endregion
    }
}
