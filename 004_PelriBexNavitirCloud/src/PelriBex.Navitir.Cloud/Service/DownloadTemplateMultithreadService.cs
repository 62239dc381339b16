/*
 * Downloads the template of each inspection point of a cloud ledger, copies the template's files
 * into the save ledger's storage directory and records the point's dat ticks in the ledger
 * repository, reporting each step to a listener. DownloadTemplate stores its arguments in fields,
 * queues one task per point on a factory whose scheduler runs at most THREADCOUNT tasks at once,
 * and blocks until all have finished. It then gives every failed point one more try before it
 * reports the final success and failure lists. The per-point tasks share successList and
 * failedList, and each list is locked on itself.
 */
using PelriBex.XCloud.Infrastructure.ThreadExt;
using PelriBex.Navitir.Cloud.Api;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PelriBex.Navitir.Cloud.Service
{
    public class DownloadTemplateMultithreadService
    {
        /// <summary>
        /// Concurrency limit handed to the scheduler, so at most two point downloads run at the
        /// same time.
        /// </summary>
        private const int THREADCOUNT = 2;

        private  LedgerCloudApi cloudLedgerApi = new LedgerCloudApi();
        private List<PointID> successList = new List<PointID>();
        /// <summary>
        /// Holds at most one entry per point ID, because AddFailed skips duplicates and
        /// DeleteFailed removes a point once it succeeds.
        /// </summary>
        private List<PointID> failedList = new List<PointID>();

        /// <summary>
        /// These four fields are overwritten by each DownloadTemplate call and are read by the
        /// queued tasks, so they must be set before any task starts.
        /// </summary>
        private Ledger cloudLedger;
        private Ledger saveLeger;
        private List<InspectionPoint> inspectionPointList;
        private ISynLedgerListener synLedgerListener;


        private TaskFactory fac;

        #region MyRegion
        private readonly ILedgerRepository ledgerRepository;

        public DownloadTemplateMultithreadService()
        {
            fac = new TaskFactory(new LimitedConcurrencyLevelTaskScheduler(THREADCOUNT));
            ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        }

        #endregion
        public Result DownloadTemplate(Ledger cloudLedger, Ledger saveLeger, List<InspectionPoint> inspectionPointList, ISynLedgerListener synLedgerListener)
        {
            this.cloudLedger = cloudLedger;
            this.saveLeger = saveLeger;
            this.inspectionPointList = inspectionPointList;
            this.synLedgerListener = synLedgerListener;

            // The listener receives the full list of point IDs before any download starts.
            synLedgerListener.OnTemplateBegin(new LedgerID(cloudLedger.ID), GetPointIDList());

            var tasklist = new List<Task>();
            for (int i = 0; i < inspectionPointList.Count; i++)
            {
                tasklist.Add(Download(inspectionPointList[i]));
            }
            // Blocks the caller until every first-pass task has finished, so TrySyn sees the
            // complete failure list.
            Task.WaitAll(tasklist.ToArray());
            TrySyn();
            synLedgerListener.OnComplate(new LedgerID(cloudLedger.ID), successList, failedList);
            // One success is enough for a positive result: with 3 points, 1 success and 2
            // failures, the result is Result(true), and both lists still go to OnComplate.
            if (successList.Count > 0)
            {
                return new Result(true);
            }
            else
            {
                return new Result(false) { Message = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResSynFailed") };
            }
        }
        private Task Download(InspectionPoint inspectPoint)
        {
            // The point is passed as the task's state object and cast back inside the task.
            return fac.StartNew(obj =>
            {
                var ip = obj as InspectionPoint;
                PointID pointId = new PointID(ip.ID);
                LedgerID ledgerId = new LedgerID(cloudLedger.ID);
                synLedgerListener.OnPointTemplateBegin(ledgerId, pointId);
                // Each point is downloaded on its own by wrapping it in a one-element list.
                var dr = cloudLedgerApi.DownloadTemplate(cloudLedger, new List<InspectionPoint>() { ip });
                if (dr.IsSuccess)
                {
                    // A point counts as a success only if the download, the file copy and the
                    // ticks update all succeed; any failed step marks the point as failed.
                    if (CopyFile(saveLeger.StorageDirectory, ip))
                    {
                        if (ledgerRepository.UpadtePointDatTicks(ledgerId, ip).IsSuccess)
                        {

                            lock (successList) { successList.Add(pointId); }
                            // Removes any failure recorded in an earlier pass, so a point that
                            // fails first and then succeeds on the retry ends up only in
                            // successList.
                            DeleteFailed(pointId);
                            synLedgerListener.OnPointTemplateSuccess(ledgerId, pointId);
                        }
                        else
                        {
                            AddFailed(pointId);
                            synLedgerListener.OnPointTemplateFailed(ledgerId, pointId, PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResSynFailed"));
                        }
                    }
                    else
                    {
                        AddFailed(pointId);
                        synLedgerListener.OnPointTemplateFailed(ledgerId, pointId, PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResSynFailed"));
                    }
                }
                else
                {
                    AddFailed(pointId);
                    synLedgerListener.OnPointTemplateFailed(ledgerId, pointId, dr.Message);
                }
                // Reports the total number of points and the number of successes so far.
                synLedgerListener.OnTemplateProcess(ledgerId, inspectionPointList.Count, successList.Count);
            }, inspectPoint);
        }
        /// <summary>
        /// Reads the template record from the point's dat file to get the DC, IR and ORB paths. It
        /// then copies those three files and the dat file into storageDirectory under their own
        /// file names, overwriting existing files. Any exception returns false, and files copied
        /// before the failure stay in place.
        /// </summary>
        private bool CopyFile(string storageDirectory, InspectionPoint inspectPoint)
        {

            try
            {
                var td = new PelriBex.XCloud.Repository.Service.LedgerTemplateService(inspectPoint.DatFilePath).GetTemplate();

                var saveDatPath = System.IO.Path.Combine(storageDirectory, System.IO.Path.GetFileName(inspectPoint.DatFilePath));
                var saveDcPath = System.IO.Path.Combine(storageDirectory, System.IO.Path.GetFileName(td.DCPath));
                var saveIrPath = System.IO.Path.Combine(storageDirectory, System.IO.Path.GetFileName(td.IRPath));
                var saveOrbPath = System.IO.Path.Combine(storageDirectory, System.IO.Path.GetFileName(td.ORBPath));

                System.IO.File.Copy(inspectPoint.DatFilePath, saveDatPath, true);
                System.IO.File.Copy(td.DCPath, saveDcPath, true);
                System.IO.File.Copy(td.IRPath, saveIrPath, true);
                System.IO.File.Copy(td.ORBPath, saveOrbPath, true);

                return true;
            }
            catch
            {

            }
            return false;

        }

        #region 私有方法

        private List<PointID> GetPointIDList()
        {
            var list = new List<PointID>();
            inspectionPointList.ForEach(a =>
            {
                list.Add(new PointID(a.ID));
            });
            return list;
        }
        /// <summary>
        /// Runs a single retry pass. failedList is copied with ToList first, because the retry
        /// tasks change failedList through DeleteFailed and AddFailed while this loop runs. Each
        /// point is found again by comparing ID strings.
        /// </summary>
        private void TrySyn()
        {

            if (failedList.Count > 0)
            {
                var tasklist = new List<Task>();
                var failedIDs = failedList.ToList();
                for (int i = 0; i < failedIDs.Count; i++)
                {
                    var point = inspectionPointList.Find(a => string.Equals(a.ID, failedIDs[i].ID));
                    tasklist.Add(Download(point));
                }
                // Blocks until every retry has finished, so OnComplate sees the final lists.
                Task.WaitAll(tasklist.ToArray());
            }
        }
        private void DeleteFailed(PointID pointID)
        {
            lock (failedList)
            {
                var point = failedList.Find(a => string.Equals(a.ID, pointID.ID));
                if (point != null)
                {
                    failedList.Remove(point);
                }
            }
        }
        /// <summary>
        /// Because duplicate IDs are skipped, a point that fails in both passes is listed once.
        /// </summary>
        private void AddFailed(PointID pointID)
        {
            lock (failedList)
            {
                var point = failedList.Find(a => string.Equals(a.ID, pointID.ID));
                if (point == null)
                {
                    failedList.Add(pointID);
                }
            }
        }

        #endregion
    }
}
