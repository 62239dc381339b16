/*
 * Downloads a device's daily inspection records and stores each one in the local ledger, running
 * at most two records at a time. SynToLocal saves its arguments into fields, tells the listener
 * which records are coming, queues one task per record, waits for all of them, retries the
 * failures once, and reports the final success and failure lists. Each task fetches the record's
 * files into a cache through a handler chosen by the device's config version. It then saves the
 * record and copies its files inside one unit of work, committing only when both steps succeed.
 * The success and failure lists and the unit of work are shared by all tasks and changed under a
 * static lock; because each call overwrites the fields, an instance handles one SynToLocal call at
 * a time.
 */
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Device.Service.Handler;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.ThreadExt;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Daily.Repository;
using NORVAVAN.PdmIR.Domain.Helper;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelriBex.XCloud.Infrastructure.Log;
using System.IO;

namespace PelriBex.Navitir.Device.Service
{
    using File = System.IO.File;
    /// <summary>
    /// 多线程下载设备点检记录数据
    /// </summary>
    public class SynDeviceLedgerDailyMultithreadService
    {
        #region 内部成员

        /// <summary>
        /// Concurrency limit given to the task scheduler, so no more than this many record tasks
        /// run at once.
        /// </summary>
        private const int THREADCOUNT = 2;

        /// <summary>
        /// Every record task, including retries, is started through this factory so that the
        /// concurrency limit applies.
        /// </summary>
        private TaskFactory fac;

        /// <summary>
        /// Local ledger whose inspection points are used to remap point IDs and whose ID the
        /// records are saved under.
        /// </summary>
        private Ledger localLedger;

        /// <summary>
        /// All records of the current call; TrySyn looks up retries here by ID.
        /// </summary>
        private List<DailyInspectData> dailyInspectDataList;

        /// <summary>
        /// 远程设备ID
        /// </summary>
        private DeviceID deviceID;

        /// <summary>
        /// 台账Id
        /// </summary>
        private LedgerID ledgerID;

        /// <summary>
        /// 下载成功记录集合
        /// </summary>
        private List<InspectDataID> successList = new List<InspectDataID>();

        /// <summary>
        /// 下载失败记录集合
        /// </summary>
        private List<InspectDataID> failedList = new List<InspectDataID>();

        /// <summary>
        /// 下载日记录监听器
        /// </summary>
        private ISynDeviceDailyListener synDeviceDailyListener;

        /// <summary>
        /// 台账日记录存储仓库
        /// </summary>
        private ILedgerDailyRepository ledgerDailyRepository = IoCHelper.GetInstance<ILedgerDailyRepository>();

        /// <summary>
        /// 事务工作类
        /// </summary>
        private IUnitOfWork unitWork = IoCHelper.GetInstance<IUnitOfWork>();

        /// <summary>
        /// 锁定对象
        /// </summary>
        private static object objLock = new object();

        #endregion

        /// <summary>
        /// Builds the limited scheduler once per instance, so every SynToLocal call on this
        /// instance shares the same limit.
        /// </summary>
        public SynDeviceLedgerDailyMultithreadService()
        {
            LimitedConcurrencyLevelTaskScheduler tasksche = new LimitedConcurrencyLevelTaskScheduler(THREADCOUNT);
            fac = new TaskFactory(tasksche);
        }

        #region 保存设备点检记录
        /// <summary>
        /// deviceLedger supplies only the ledger ID passed to the listener and the handler. The
        /// result is success if at least one record was saved: for example, with 5 records where 4
        /// fail twice and 1 succeeds, it returns Result(true).
        /// </summary>
        public Result SynToLocal(Ledger deviceLedger, Ledger localLedger, List<DailyInspectData> dailyInspectDataList, DeviceID deviceID, ISynDeviceDailyListener synDeviceDailyListener)
        {
            //局部变量赋值
            this.ledgerID = new LedgerID(deviceLedger.ID);
            this.localLedger = localLedger;
            this.dailyInspectDataList = dailyInspectDataList;
            this.deviceID = deviceID;
            this.synDeviceDailyListener = synDeviceDailyListener;

            // The listener gets the IDs of all records before any task starts.
            synDeviceDailyListener.OnDailyBegin(ledgerID, deviceID, GetDailyItemIDList());//回调准备保存设备点检记录

            //多线程保存记录
            List<Task> taskList = new List<Task>();
            for (int i = 0; i < dailyInspectDataList.Count; i++)
            {
                // Each task receives its record as the task state rather than through the loop
                // variable.
                taskList.Add(SynDailyItemToLocal(dailyInspectDataList[i]));
            }
            // Retries start only after every first attempt has finished, so failedList is complete
            // when TrySyn copies it.
            Task.WaitAll(taskList.ToArray());

            //重试下载
            TrySyn();

            // By this point a record that failed first and then succeeded on retry appears only in
            // successList, because DeleteFailed removed it from failedList.
            synDeviceDailyListener.OnComplate(ledgerID, deviceID, successList, failedList);//回调通知设备点检记录下载完成

            if (successList.Count > 0)
            {
                return new Result(true);
            }
            return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResSynFailed") };
        }

        /// <summary>
        /// 下载设备日记录并保存到本地
        /// </summary>
        /// <returns></returns>
        private Task SynDailyItemToLocal(DailyInspectData dailyInspectData)
        {

            // Runs on the limited scheduler; the record is passed as the state object and cast
            // back inside.
            return fac.StartNew((obj) =>
            {
                DailyInspectData dailyItemData = obj as DailyInspectData;
                InspectDataID inspectDataID = new InspectDataID(dailyItemData.ID);
                synDeviceDailyListener.OnInspectDataBegin(ledgerID, deviceID, inspectDataID);//回调开始下载点检记录

                //同步下载日记录文件到targetPath
                Result synFileResult = SynDailyInspectDataFileToCache(dailyItemData, deviceID);
                if (synFileResult.IsSuccess)
                {
                    // Maps the device's point ID to a local point that matches either its own ID
                    // or any of its relation IDs. If no point matches, the record keeps the
                    // device's PointID unchanged.
                    InspectionPoint inspectionPoint = localLedger.InspectionPointList.Find(a => string.Equals(a.ID, dailyItemData.PointID) ||
                            (a.RelationIDList != null && a.RelationIDList.Exists(b => string.Equals(b, dailyItemData.PointID))));
                    if (inspectionPoint != null)
                    {
                        dailyItemData.PointID = inspectionPoint.ID;
                    }

                    //移动缓存文件到本地	
                    lock (objLock)
                    {
                        // The lock is static, so only one save-and-copy sequence runs at a time
                        // across all instances, and the shared unit of work is never begun twice
                        // at once.
                        unitWork.Begin();
                        bool isSaveSucc = ledgerDailyRepository.SaveDailyItem(dailyItemData, new LedgerID(localLedger.ID)).IsSuccess;
                        if (isSaveSucc)
                        {
                            // Commits only after the files are in place, so a saved record never
                            // lacks its files.
                            if (CopyFile(dailyItemData))
                            {
                                unitWork.Commit();
                                successList.Add(inspectDataID);
                                // Clears an earlier failure entry when a retry succeeds.
                                DeleteFailed(inspectDataID);
                                synDeviceDailyListener.OnInspectDataSuccess(ledgerID, deviceID, inspectDataID);
                            }
                            else
                            {
                                unitWork.Rollback();
                                AddFailed(inspectDataID);
                                synDeviceDailyListener.OnInspectDataFailed(ledgerID, deviceID, inspectDataID, LanguageUtil.GetLanguageStr("ResSynFailed"));
                            }
                        }
                        else
                        {
                            unitWork.Rollback();
                            AddFailed(inspectDataID);
                            synDeviceDailyListener.OnInspectDataFailed(ledgerID, deviceID, inspectDataID, LanguageUtil.GetLanguageStr("ResSynFailed"));
                        }
                    }
                }
                else
                {
                    // failedList is shared with concurrently running tasks, so it is changed only
                    // under the lock.
                    lock (objLock)
                    {
                        AddFailed(inspectDataID);
                    }
                    synDeviceDailyListener.OnInspectDataFailed(ledgerID, deviceID, inspectDataID, synFileResult.Message);
                }
                // Reports the total number of records and the successes counted so far, after
                // every attempt including retries.
                synDeviceDailyListener.OnDailyProcess(ledgerID, deviceID, dailyInspectDataList.Count, successList.Count);//回调设备点检记录下载处理中
            }, dailyInspectData);
        }

        /// <summary>
        /// 复制文件
        /// </summary>
        private bool CopyFile(NORVAVAN.PdmIR.Domain.Daily.Entity.DailyInspectData dailyInspectData)
        {
            // Replaces the record's files in its storage directory. Existing files are backed up
            // first, and if any step throws, the backed-up files are copied back and false is
            // returned.
            string storageDirectory = dailyInspectData.StorageDirectory;//存储路径
            // The backup directory sits beside the storage directory with a suffix; for example,
            // "rec1" gets "rec1_bak".
            string localBackupDir = storageDirectory + "_bak";//本地备份路径
            try
            {
                if (!Directory.Exists(storageDirectory))
                {
                    Directory.CreateDirectory(storageDirectory);
                }

                // A leftover backup from an earlier run is deleted, so the backup holds only the
                // files about to be overwritten.
                if (Directory.Exists(localBackupDir))
                {
                    Directory.Delete(localBackupDir, true);
                }
                Directory.CreateDirectory(localBackupDir);

                //备份要同步的文件
                string irFileName = Path.GetFileName(dailyInspectData.IRPath);
                string dcFileName = Path.GetFileName(dailyInspectData.DCPath);
                string irPath = Path.Combine(storageDirectory, irFileName);
                string dcPath = Path.Combine(storageDirectory, dcFileName);
                // Only files that already exist in storage are backed up; files new to storage
                // have no backup.
                if (File.Exists(irPath))
                {
                    File.Copy(irPath, Path.Combine(localBackupDir, irFileName), true);
                }
                if (File.Exists(dcPath))
                {
                    File.Copy(dcPath, Path.Combine(localBackupDir, dcFileName), true);
                }
                dailyInspectData.AttachmentList?.ForEach(ex =>
                {
                    string exirFilename = Path.GetFileName(ex.IRPath);
                    string exdcFilename = Path.GetFileName(ex.DCPath);
                    string exirPath = Path.Combine(storageDirectory, exirFilename);
                    string exdcPath = Path.Combine(storageDirectory, exdcFilename);
                    if (File.Exists(exirPath))
                    {
                        File.Copy(exirPath, Path.Combine(localBackupDir, exirFilename), true);
                    }
                    if (File.Exists(exdcPath))
                    {
                        File.Copy(exdcPath, Path.Combine(localBackupDir, exdcFilename), true);
                    }
                });

                //复制缓存文件到本地
                File.Copy(dailyInspectData.IRPath, Path.Combine(storageDirectory, Path.GetFileName(dailyInspectData.IRPath)), true);
                // Both copies overwrite any existing file; a missing cached file throws and sends
                // control to the restore path.
                File.Copy(dailyInspectData.DCPath, Path.Combine(storageDirectory, Path.GetFileName(dailyInspectData.DCPath)), true);
                dailyInspectData.AttachmentList?.ForEach(ex =>
                {
                    File.Copy(ex.IRPath, Path.Combine(storageDirectory, Path.GetFileName(ex.IRPath)), true);
                    File.Copy(ex.DCPath, Path.Combine(storageDirectory, Path.GetFileName(ex.DCPath)), true);
                });

                // The backup is removed only after every copy has succeeded.
                if (Directory.Exists(localBackupDir))
                {
                    Directory.Delete(localBackupDir, true);
                }

                return true;
            }
            catch
            {
                // Restores each backed-up main and attachment file over whatever was partly
                // copied. Files that had no backup stay as copied, and the backup directory is not
                // removed here.
                if (Directory.Exists(localBackupDir))//还原文件
                {
                    string irPath = Path.Combine(localBackupDir, Path.GetFileName(dailyInspectData.IRPath));
                    string dcPath = Path.Combine(localBackupDir, Path.GetFileName(dailyInspectData.DCPath));
                    if (File.Exists(irPath))
                    {
                        File.Copy(irPath, Path.Combine(storageDirectory, Path.GetFileName(dailyInspectData.IRPath)), true);
                    }
                    if (File.Exists(dcPath))
                    {
                        File.Copy(dcPath, Path.Combine(storageDirectory, Path.GetFileName(dailyInspectData.DCPath)), true);
                    }
                    dailyInspectData.AttachmentList?.ForEach(ex =>
                    {
                        string exirPath = Path.Combine(localBackupDir, Path.GetFileName(ex.IRPath));
                        string exdcPath = Path.Combine(localBackupDir, Path.GetFileName(ex.DCPath));
                        if (File.Exists(exirPath))
                        {
                            File.Copy(exirPath, Path.Combine(storageDirectory, Path.GetFileName(ex.IRPath)), true);
                        }
                        if (File.Exists(exdcPath))
                        {
                            File.Copy(exdcPath, Path.Combine(storageDirectory, Path.GetFileName(ex.DCPath)), true);
                        }
                    });
                }
            }
            // Reached only through the catch block.
            return false;
        }

        /// <summary>
        /// 下载设备日记录文件并同步到本地
        /// </summary>
        private Result SynDailyInspectDataFileToCache(DailyInspectData dailyInspectData, DeviceID deviceID)
        {
            // Without a known device model and config, no handler can be chosen, so the record
            // fails with a disconnection message.
            DeviceModel deviceModel = DeviceModelManager.GetDeviceModel(deviceID.ID);
            if (deviceModel == null || deviceModel.Config == null)
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }

            ISynDailyHandler synDailyHandler;
            int version;
            // For example, version "3" over WiFi uses the zip handler, "2" or "3" over any other
            // connection uses the default handler, and "4" or any non-numeric text fails with a
            // version mismatch.
            if (int.TryParse(deviceModel.Config.Version, out version))
            {
                if (version == 3 && deviceModel.ConnectType == Model.ConnectType.WiFi)
                {
                    synDailyHandler = new SynDailyZipHandlerImpl();
                }
                else if (version == 2 || version == 3)
                {
                    synDailyHandler = new SynDailyDefaultHandlerImpl();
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
            // The chosen handler does the download; its result decides whether the save step runs.
            return synDailyHandler.SynToLocal(ledgerID, dailyInspectData, deviceID);
        }
        #endregion

        #region 工具方法

        /// <summary>
        /// Collects the IDs of all records in their list order for the begin callback.
        /// </summary>
        private List<InspectDataID> GetDailyItemIDList()
        {
            List<InspectDataID> inspectDataIDList = new List<InspectDataID>();
            dailyInspectDataList.ForEach(item =>
            {
                inspectDataIDList.Add(new InspectDataID(item.ID));
            });
            return inspectDataIDList;
        }

        /// <summary>
        /// 重试下载失败的记录
        /// </summary>
        private void TrySyn()
        {
            // Makes a single retry pass; records that fail again stay in failedList and are
            // reported as failed.
            if (failedList.Count > 0)
            {
                // Works from a copy because the retry tasks add to and remove from failedList
                // while this loop runs.
                List<InspectDataID> retryList = new List<InspectDataID>(failedList);
                List<Task> taskList = new List<Task>();
                for (int i = 0; i < retryList.Count; i++)
                {
                    // Retry IDs come from the same record list, so the record is found by ID.
                    DailyInspectData itemData = dailyInspectDataList.Find(a => a.ID == retryList[i].ID);
                    taskList.Add(SynDailyItemToLocal(itemData));
                }
                Task.WaitAll(taskList.ToArray());
            }
        }

        /// <summary>
        /// 从下载失败集合中删除
        /// </summary>
        private void DeleteFailed(InspectDataID inspectDataID)
        {
            // Entries are matched by ID string, since a retry builds a new InspectDataID object
            // for the same record.
            InspectDataID failedInspectDataID = failedList.Find(a => string.Equals(a.ID, inspectDataID.ID));
            if (failedInspectDataID != null)
            {
                failedList.Remove(failedInspectDataID);
            }
        }

        /// <summary>
        /// 添加到下载失败集合中
        /// </summary>
        private void AddFailed(InspectDataID inspectDataID)
        {
            // Skips IDs already present, so a record that fails on both attempts is listed only
            // once.
            if (failedList.Find(a => string.Equals(a.ID, inspectDataID.ID)) == null)
            {
                failedList.Add(inspectDataID);
            }
        }
        #endregion
    }
}
