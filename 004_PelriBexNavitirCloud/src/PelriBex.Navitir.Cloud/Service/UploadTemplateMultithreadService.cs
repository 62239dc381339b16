/*
 * Uploads the templates of a ledger's inspection points in two stages that call back into this
 * class. ZipTemplateService zips each point and calls OnZipSuccess or OnZipFailed. Each zip is
 * then queued on UploadTemplateService, whose workers call OnSynSuccess or OnSynFailed. Outcomes
 * are counted under resultLock. When successes plus failures equal the number of points, one final
 * completion or failure goes to the listener. SynToDevice returns before any point has finished.
 */
using PelriBex.Navitir.Cloud.Api;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelriBex.Navitir.Cloud.Service
{
    public class UploadTemplateMultithreadService : IZipTemplateListener, IUploadTemplateListener
    {
        private Ledger ledger;
        private LedgerID ledgerID;
        private List<PointID> successList = new List<PointID>();
        private List<PointID> failedList = new List<PointID>();
        /// <summary>
        /// Serializes the zip and upload callbacks, which arrive on different threads.
        /// </summary>
        private readonly object resultLock = new object();
        private List<InspectionPoint> inspectionPointList;
        private ISynLedgerListener synLedgerListener;

        public void SynToDevice(Ledger ledger, List<InspectionPoint> inspectionPointList, ISynLedgerListener synLedgerListener)
        {
            this.ledger = ledger;
            ledgerID = new LedgerID(ledger.ID);
            this.inspectionPointList = inspectionPointList;
            this.synLedgerListener = synLedgerListener;
            synLedgerListener.OnTemplateBegin(ledgerID, GetPointIDList());
            // Created before zipping starts, because OnZipSuccess can fire for the first point
            // right away.
            uploadTemplateService = new UploadTemplateService(this);
            new ZipTemplateService().Start(ledger, inspectionPointList, this);
        }
        /// <summary>
        /// Assigned in SynToDevice and used by OnZipSuccess.
        /// </summary>
        private UploadTemplateService uploadTemplateService;
        private List<PointID> GetPointIDList()
        {
            var list = new List<PointID>();
            inspectionPointList.ForEach(a =>
            {
                list.Add(new PointID(a.ID));
            });
            return list;
        }
        #region IZipTemplateListener
        public void OnZipSuccess(InspectionPoint inspectionPoint, ZipFilePath zipFilePath)
        {
            synLedgerListener.OnPointTemplateBegin(ledgerID, new PointID(inspectionPoint.ID));
            // Runs without the lock and only queues the upload of this point's zip.
            uploadTemplateService.SynToDevice(inspectionPoint, zipFilePath);
        }

        public void OnZipFailed(InspectionPoint inspectionPoint, string message)
        {
            lock (resultLock)
            {
                SynFaild(inspectionPoint, message);
                SynComplate();
            }
        }
        #endregion
        #region IUploadTemplateListener

        public void OnSynSuccess(InspectionPoint inspectionPoint)
        {
            lock (resultLock)
            {
                successList.Add(new PointID(inspectionPoint.ID));
                synLedgerListener.OnPointTemplateSuccess(ledgerID, new PointID(inspectionPoint.ID));
                // Counts failures as processed too: with 3 points, 1 uploaded and 1 failed, this
                // reports (3, 2).
                synLedgerListener.OnTemplateProcess(ledgerID, inspectionPointList.Count, successList.Count + failedList.Count);
                SynComplate();
            }
        }

        public void OnSynFailed(InspectionPoint inspectionPoint, string message)
        {
            lock (resultLock)
            {
                SynFaild(inspectionPoint, message);
                SynComplate();
            }
        }
        #endregion
        #region 私有方法
        /// <summary>
        /// Callers hold resultLock. With no points, no callback arrives and no final notification
        /// is sent.
        /// </summary>
        private void SynComplate()
        {
            if (successList.Count + failedList.Count == inspectionPointList.Count)
            {
                // One success is enough for OnComplate; if every point failed, OnFailed gets the
                // localized sync-failure message.
                if (successList.Count > 0)
                {
                    synLedgerListener.OnComplate(ledgerID, successList, failedList);
                }
                else
                {
                    synLedgerListener.OnFailed(ledgerID, PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResSynFailed"));
                }
            }
        }
        /// <summary>
        /// Callers hold resultLock; adds the point to failedList, then reports the point and the
        /// progress.
        /// </summary>
        private void SynFaild(InspectionPoint insepctionPoint, string message)
        {
            failedList.Add(new PointID(insepctionPoint.ID));
            synLedgerListener.OnPointTemplateFailed(ledgerID, new PointID(insepctionPoint.ID), message);
            synLedgerListener.OnTemplateProcess(ledgerID, inspectionPointList.Count, successList.Count + failedList.Count);
        }
        #endregion
    }
}
