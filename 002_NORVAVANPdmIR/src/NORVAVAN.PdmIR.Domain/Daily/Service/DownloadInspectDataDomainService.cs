/*
 * Brings daily inspection records from the cloud into the local store.
 * QueryDownloadInspectDataDomainService.Query compares the cloud summary and per-point records
 * with the local ledger's records and picks the ones that are missing locally or newer in the
 * cloud. The listener-based Download runs that query and hands the picks to the cloud repository's
 * Download. The list-based Download fetches records from the cloud in batches of 20, saves each
 * one to the local database and then moves its image files into its storage folder. Each service
 * resolves its repositories through IoCHelper when it is constructed.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Daily.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using System;
using System.Collections.Generic;
using System.IO;

namespace NORVAVAN.PdmIR.Domain.Daily.Service {
    /// <summary>
    /// 下载日常巡检数据领域服务
    /// </summary>
    public class DownloadInspectDataDomainService {
        private readonly ICloudLedgerRepository cloudLedgerRepository = IoCHelper.GetInstance<ICloudLedgerRepository>();
        private readonly ICloudLedgerDailyRepository cloudLedgerDailyRepository = IoCHelper.GetInstance<ICloudLedgerDailyRepository>();
        private readonly ILedgerDailyRepository ledgerDailyRepository = IoCHelper.GetInstance<ILedgerDailyRepository>();
        private readonly ILedgerRepository ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();

        /// <summary>
        /// 拷贝文件
        /// </summary>
        /// <param name="dailyInspectData"></param>
        private void CopyFile(DailyInspectData dailyInspectData) {
            // The infrared and digital image files are moved, not kept in place: each is copied
            // into StorageDirectory under its own file name, overwriting any file already there,
            // and then its source is deleted. Any exception, including one from a missing or null
            // path, is written to the console and swallowed, so the caller cannot see that a move
            // failed and the record still counts as complete.
            try {
                // The folder is created first because File.Copy does not create missing
                // directories for the destination.
                if (!Directory.Exists(dailyInspectData.StorageDirectory)) {
                    Directory.CreateDirectory(dailyInspectData.StorageDirectory);
                }
                //拷贝复制新创建的离线图像、数据文件
                //复制红外图像源文件
                string fileName = Path.Combine(dailyInspectData.StorageDirectory, Path.GetFileName(dailyInspectData.IRPath));
                File.Copy(dailyInspectData.IRPath, fileName, true);
                // The source is deleted only after its copy has succeeded; if the infrared copy
                // throws, neither that delete nor anything for the digital image runs.
                File.Delete(dailyInspectData.IRPath);
                //复制数码图像源文件
                fileName = Path.Combine(dailyInspectData.StorageDirectory, Path.GetFileName(dailyInspectData.DCPath));
                File.Copy(dailyInspectData.DCPath, fileName, true);
                File.Delete(dailyInspectData.DCPath);
            } catch (Exception iOException) {
                Console.WriteLine(iOException.ToString());
            }
        }

        /// <summary>
        /// 下载
        /// </summary>
        /// <param name="ledger"></param>
        /// <param name="dailyInspectDataList"></param>
        /// <returns></returns>
        public Result Download(Ledger.Entity.Ledger ledger, List<DailyInspectData> dailyInspectDataList) {
            // Null or empty input fails at once with the localized "ResNoFoundNeedData" message,
            // and no repository is called.
            if (dailyInspectDataList == null || dailyInspectDataList.Count == 0) {
                return new Result(false) { Message = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResNoFoundNeedData") };
            }
            int downloadCount = dailyInspectDataList.Count;
            int count = 0;
            int completeCount = 0;
            while (count < downloadCount) {
                List<DailyInspectData> curDownloadList = new List<DailyInspectData>();
                int tempCount = dailyInspectDataList.Count;
                // Batches hold at most 20 records. For 45 records: count 0 takes 20 (45 > 20),
                // count 20 takes 20 (45 > 40), and count 40 falls to the second branch and takes
                // 45 - 40 = 5. With 20 or fewer records, neither branch applies and tempCount
                // stays at the full count, so a single batch takes everything.
                if (dailyInspectDataList.Count > count + 20) {
                    tempCount = 20;
                }
                else if (dailyInspectDataList.Count > 20) {
                    tempCount = dailyInspectDataList.Count - count;
                }
                curDownloadList.AddRange(dailyInspectDataList.GetRange(count, tempCount));
                // count moves forward before the cloud call, so a batch whose download fails is
                // not retried; its records are neither saved nor counted, and the loop goes on
                // with the next batch.
                count += curDownloadList.Count;
                //下载巡检数据
                if (cloudLedgerDailyRepository.DownloadInspectData(curDownloadList).IsSuccess) {
                    //将数据保存到本地数据库
                    foreach (DailyInspectData dailyInspectData in curDownloadList) {
                        // Records are saved one at a time, in order. The first record that Save
                        // reports as false ends the whole download with failure, and records saved
                        // in earlier batches stay in place. Files are moved only after a
                        // successful save.
                        bool res = ledgerDailyRepository.Save(
                               ledger, dailyInspectData);
                        if (res) {
                            CopyFile(dailyInspectData);
                            completeCount += 1;
                        }
                        else {
                            return new Result(false);
                        }
                    }
                }
            }
            // One saved record is enough for success; if every batch download failed,
            // completeCount stays 0 and the result is false.
            if (completeCount == 0) {
                return new Result(false);
            }
            return new Result(true);
        }

        #region public void Download(LedgerID ledgerID, ISynDailyListener synDailyListener) 下载
        /// <summary>
        /// 下载
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="synDailyListener"></param>
        public void Download(LedgerID ledgerID, ISynDailyListener synDailyListener) {
            // OnBegin is raised first. Every later path either reports here, with OnFailed
            // carrying the failed result's message or with OnComplate and two empty ID lists when
            // nothing needs downloading, or passes the listener on to the cloud repository's
            // Download.
            synDailyListener.OnBegin(ledgerID);
            //获取云端台账
            Result<Ledger.Entity.Ledger> getCloudLedgerResult = cloudLedgerRepository.GetLedger(ledgerID);
            if (getCloudLedgerResult.IsSuccess) {
                var cloudLedger = getCloudLedgerResult.Data;
                //查询需要下载的GCIR
                Result<List<DailyInspectData>> queryResult = new QueryDownloadInspectDataDomainService().Query(
                    ledgerID);
                if (queryResult.IsSuccess) {
                    var needDownloadList = queryResult.Data;
                    if (needDownloadList.Count > 0) {
                        // The local ledger is loaded only when there is something to download, and
                        // it goes to the repository together with the cloud ledger.
                        var localLedger = ledgerRepository.GetLedger(ledgerID);
                        //下载GCIR
                        cloudLedgerDailyRepository.Download(cloudLedger, localLedger, needDownloadList,
                         synDailyListener);
                    }
                    else {
                        synDailyListener.OnComplate(ledgerID, new List<InspectDataID>(), new List<InspectDataID>());
                    }
                }
                else {
                    synDailyListener.OnFailed(ledgerID, queryResult.Message);
                }
            }
            else {
                synDailyListener.OnFailed(ledgerID, getCloudLedgerResult.Message);
            }
        }
        #endregion
    }
    
    /// <summary>
    /// 查询需要下载的巡检GCIR
    /// </summary>
    public class QueryDownloadInspectDataDomainService {
        private readonly ICloudLedgerDailyRepository cloudLedgerDailyRepository = IoCHelper.GetInstance<ICloudLedgerDailyRepository>();
        private readonly ILedgerRepository ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        private readonly ILedgerDailyRepository ledgerDailyRepository = IoCHelper.GetInstance<ILedgerDailyRepository>();

        /// <summary>
        /// 查询
        /// </summary>
        /// <returns>需要下载的GCIR</returns>
        public Result<List<DailyInspectData>> Query(LedgerID ledgerID) {
            //查询DC需要下载的巡检GCIR
            List<DailyInspectData> needDownloadList = new List<DailyInspectData>();
            Result<ValObject.LedgerDailyView> queryDCLedgerDailyResult = cloudLedgerDailyRepository.GetLedgerDailyView(ledgerID);
            if (queryDCLedgerDailyResult.IsSuccess) {
                ValObject.LedgerDailyView cloudLedgerDailyView = queryDCLedgerDailyResult.Data;
                // When the cloud summary totals zero records, no local data is read and the query
                // returns success with an empty list.
                if (cloudLedgerDailyView.TotalCount > 0) {
                    var localLedger = ledgerRepository.GetLedger(ledgerID);
                    LedgerDailyData localLedgerDailyData = ledgerDailyRepository.GetLedgerDailyData(localLedger);
                    foreach (ValObject.PointDailyView pointDailyView in cloudLedgerDailyView.PointDailyViewList) {
                        // Points whose cloud summary shows zero records are skipped without a
                        // request. A point whose cloud fetch fails is skipped silently and does
                        // not fail the query.
                        if (pointDailyView.TotalCount > 0) {
                            //查询
                            Result<PointDailyData> getCloudPonitDailyResult = cloudLedgerDailyRepository.GetPointDailyData(ledgerID, localLedger, new PointID(pointDailyView.PointID));
                            if (getCloudPonitDailyResult.IsSuccess) {
                                var localPoint = localLedger.GetInspectionPoint(new PointID(pointDailyView.PointID));
                                // The local point's data is found by comparing the local point's
                                // ID string with each local PointDailyData.PointID.
                                var localPointDailyData = localLedgerDailyData.PointDailyDataList.Find(a => string.Equals(a.PointID, localPoint.ID));
                                if (localPointDailyData != null) {
                                    getCloudPonitDailyResult.Data.InspectDataList.ForEach((data) => {
                                        var localData = localPointDailyData.InspectDataList.Find(a => string.Equals(a.ID, data.ID));
                                        // A cloud record whose ID has no local match is queued as
                                        // a new record.
                                        if (localData == null) {//添加
                                            needDownloadList.Add(data);
                                        }
                                        else {
                                            // Newer means larger ticks: a local UpdateTicks of 100
                                            // against a cloud value of 150 queues the record,
                                            // while equal or larger local ticks leave it out. The
                                            // local StorageDirectory is carried over so that the
                                            // files moved after saving land in the folder the
                                            // local record already uses.
                                            if (localData.UpdateTicks < data.UpdateTicks) {
                                                data.StorageDirectory = localData.StorageDirectory;
                                                needDownloadList.Add(data);
                                            }

                                        }
                                    });
                                }
                                else {
                                    // When no local data exists for the point, every cloud record
                                    // of that point is queued.
                                    needDownloadList.AddRange(getCloudPonitDailyResult.Data.InspectDataList);
                                }
                            }
                        }
                    }
                }
                return new Result<List<DailyInspectData>>(true) { Data = needDownloadList };
            }
            else {
                return new Result<List<DailyInspectData>>(false) { Message = queryDCLedgerDailyResult.Message };
            }
        }
    }
}
