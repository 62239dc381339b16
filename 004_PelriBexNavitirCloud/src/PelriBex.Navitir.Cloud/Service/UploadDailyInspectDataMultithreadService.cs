/*
 * Uploads the daily inspection items of a ledger in two stages that call back into this class.
 * ZipDailyService zips the items one at a time on a background task and calls OnZipSuccess or
 * OnZipFailed. Each zip is then queued on UploadDailyService, whose workers call OnSynSuccess or
 * OnSynFailed. Outcomes are counted under syncLock, and when successes plus failures reach the
 * number of items, one final completion or failure is reported. UploadInspectData returns before
 * any item has finished.
 */
using PelriBex.XCloud.Infrastructure.ThreadExt;
using PelriBex.Navitir.Cloud.Api;
using PelriBex.Navitir.Cloud.Converter;
using PelriBex.Navitir.Cloud.Model;
using PelriBex.Navitir.Cloud.Model.Daily;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using NORVAVAN.PdmIR.Domain.Storage;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelriBex.Navitir.Cloud.Service
{
    public class UploadDailyInspectDataMultithreadService : IZipDailyListener, IUploadDailyListener
    {
        private List<InspectDataID> successList = new List<InspectDataID>();
        private List<InspectDataID> failedList = new List<InspectDataID>();
        /// <summary>
        /// Serializes the callbacks from the zip thread and the upload workers, so the list counts
        /// and the completion check stay consistent.
        /// </summary>
        private readonly object syncLock = new object();
        private List<DailyInspectData> dailyInspectDatas;
        private ISynDailyListener synDailyListener;
        private LedgerID ledgerID;
        private UploadDailyService uploadDailyService;
        public void UploadInspectData(LedgerID ledgerID, List<DailyInspectData> dailyInspectDatas, ISynDailyListener synDailyListener)
        {
            this.synDailyListener = synDailyListener;
            this.ledgerID = ledgerID;
            this.dailyInspectDatas = dailyInspectDatas;
            synDailyListener.OnDailyBegin(ledgerID, GetInspectDataIDList());
            // Created before zipping starts, because OnZipSuccess can run as soon as the first
            // item is zipped and it uses this service.
            uploadDailyService = new UploadDailyService(this);
            new ZipDailyService().Start(ledgerID, dailyInspectDatas, this);
        }
        #region IZipDailyListener
        public void OnZipSuccess(LedgerID ledgerID, DailyInspectData dailyInspectData, ZipFilePath zipFilePath)
        {
            synDailyListener.OnInspectDataBegin(ledgerID, new InspectDataID(dailyInspectData.ID));
            // Runs without the lock and only queues the upload; the result arrives later through
            // OnSynSuccess or OnSynFailed.
            uploadDailyService.Upload(dailyInspectData, zipFilePath);
        }
        public void OnZipFailed(DailyInspectData dailyInspectData, string message)
        {
            lock (syncLock)
            {
                SynFaild(dailyInspectData, message);
                SynComplate();
            }
        }
        #endregion
        #region IUploadDailyListener
        public void OnSynSuccess(DailyInspectData dailyInspectData)
        {
            lock (syncLock)
            {
                successList.Add(new InspectDataID(dailyInspectData.ID));
                synDailyListener.OnInspectDataSuccess(ledgerID, new InspectDataID(dailyInspectData.ID));
                // Progress counts successes and failures alike as processed: with 5 items, 2
                // uploaded and 1 failed, the call is OnDailyProcess(ledgerID, 5, 3).
                synDailyListener.OnDailyProcess(ledgerID, dailyInspectDatas.Count, successList.Count + failedList.Count);
                SynComplate();
            }
        }

        public void OnSynFailed(DailyInspectData dailyInspectData, string message)
        {
            lock (syncLock)
            {
                SynFaild(dailyInspectData, message);
                SynComplate();
            }
        }
        #endregion
        #region 私有方法
        /// <summary>
        /// Callers hold syncLock. With an empty item list no callback ever arrives, so neither
        /// final notification is sent.
        /// </summary>
        private void SynComplate()
        {
            if (successList.Count + failedList.Count == dailyInspectDatas.Count)
            {
                // At least one success sends OnComplate with both lists; otherwise OnFailed is
                // sent with the localized sync-failure message.
                if (successList.Count > 0)
                {
                    synDailyListener.OnComplate(ledgerID, successList, failedList);
                }
                else
                {
                    synDailyListener.OnFailed(ledgerID, PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResSynFailed"));
                }
            }
        }
        /// <summary>
        /// Callers hold syncLock; records the failure and reports both the item and the progress.
        /// </summary>
        private void SynFaild(DailyInspectData dailyInspectData, string message)
        {
            failedList.Add(new InspectDataID(dailyInspectData.ID));
            synDailyListener.OnInspectDataFailed(ledgerID, new InspectDataID(dailyInspectData.ID), message);
            synDailyListener.OnDailyProcess(ledgerID, dailyInspectDatas.Count, successList.Count + failedList.Count);
        }
        private List<InspectDataID> GetInspectDataIDList()
        {
            var list = new List<InspectDataID>();
            dailyInspectDatas.ForEach(a =>
            {
                list.Add(new InspectDataID(a.ID));
            });
            return list;
        }
        #endregion
    }
}
