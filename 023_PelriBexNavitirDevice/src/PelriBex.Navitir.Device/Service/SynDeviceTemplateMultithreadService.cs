/*
 * Downloads inspection point templates from a device into a local ledger's storage directory, two
 * points at a time. SynToLocal stores the run parameters in fields, announces all point IDs,
 * starts one worker per point and waits for them, then retries failed points once and reports
 * completion. Each worker fetches the template through a handler chosen by device version and
 * connection type, copies the template files into the storage directory, and then updates the
 * point's dat ticks in the ledger repository. Outcomes collect in the success and failed lists
 * under listLock.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Device.Service;
using PelriBex.Navitir.Device.Service.Handler;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure;
using PelriBex.XCloud.Infrastructure.ThreadExt;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Helper;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace PelriBex.Navitir.Device.Service
{
    using File = System.IO.File;
    public class SynDeviceTemplateMultithreadService
    {
        /// <summary>
        /// 模板同步线程数
        /// </summary>
        const int THREADCOUNT = 2;

        Ledger saveLeger;
        List<InspectionPoint> inspectionPointList;
        LedgerID ledgerID;
        DeviceID deviceID;

        ISynDeviceLedgerListener synDeviceLedgerListener;

        /// <summary>
        /// Limits template workers to THREADCOUNT (2) running at once per instance.
        /// </summary>
        TaskFactory fac;

        List<PointID> successList = new List<PointID>();

        List<PointID> failedList = new List<PointID>();

        /// <summary>
        /// Per-instance lock guarding successList and failedList, which workers on the two
        /// scheduler threads update concurrently.
        /// </summary>
        readonly object listLock = new object();

        /// <summary>
        /// Resolved once per instance in the constructor.
        /// </summary>
        readonly ILedgerRepository ledgerRepository;

        public SynDeviceTemplateMultithreadService()
        {
            fac = new TaskFactory(new LimitedConcurrencyLevelTaskScheduler(THREADCOUNT));
            ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        }

        /// <summary>
        /// deviceLedger supplies only the ledger ID, and files go to saveLeger's storage directory.
        /// The call succeeds when at least one point succeeded: 5 points with 1 success is a
        /// success, while an empty point list gives a failure result.
        /// </summary>
        public Result SynToLocal(Ledger deviceLedger, Ledger saveLeger, List<InspectionPoint> inspectionPointList, DeviceID deviceID, ISynDeviceLedgerListener synDeviceLedgerListener)
        {
            this.ledgerID = new LedgerID(deviceLedger.ID);
            this.saveLeger = saveLeger;
            this.inspectionPointList = inspectionPointList;
            this.deviceID = deviceID;
            this.synDeviceLedgerListener = synDeviceLedgerListener;
            synDeviceLedgerListener.OnTemplateBegin(ledgerID, deviceID, GetPointIDList());
            //设备模板同步
            List<Task> taskList = new List<Task>();
            for (int i = 0; i < inspectionPointList.Count; i++)
            {
                taskList.Add(SynTemplateToLocal(inspectionPointList[i]));
            }
            // All first-pass points must finish before TrySyn reads failedList.
            Task.WaitAll(taskList.ToArray());
            TrySyn();
            synDeviceLedgerListener.OnComplate(ledgerID, deviceID, successList, failedList);
            if (successList.Count > 0)
            {
                return new Result(true);
            }
            else
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResSynFailed") };
            }
        }

        /// <summary>
        /// This overload only schedules the worker. The two-argument overload of the same name does
        /// the device download.
        /// </summary>
        Task SynTemplateToLocal(InspectionPoint inspectPoint)
        {
            return fac.StartNew((obj) =>
            {
                InspectionPoint inspectionPoint = obj as InspectionPoint;
                PointID pointID = new PointID(inspectionPoint.ID);
                synDeviceLedgerListener.OnPointTemplateBegin(ledgerID, deviceID, new PointID(inspectionPoint.ID));
                Result sync = SynTemplateToLocal(inspectionPoint, deviceID);
                if (sync.IsSuccess)
                {
                    // Files are copied before the dat ticks are updated, so a failed copy never
                    // reaches the repository update.
                    if (CopyFile(saveLeger.StorageDirectory, inspectionPoint))
                    {
                        if (ledgerRepository.UpadtePointDatTicks(ledgerID, inspectionPoint).IsSuccess)
                        {
                            lock (listLock)
                            {
                                successList.Add(pointID);
                            }
                            // Clears any earlier failure for the point, so a point that succeeds
                            // on retry is not left in failedList.
                            DeleteFailed(pointID);
                            synDeviceLedgerListener.OnPointTemplateSuccess(ledgerID, deviceID, new PointID(inspectionPoint.ID));
                        }
                        else
                        {
                            AddFailed(pointID);
                            synDeviceLedgerListener.OnPointTemplateFailed(ledgerID, deviceID, new PointID(inspectionPoint.ID), LanguageUtil.GetLanguageStr("ResSynFailed"));
                        }
                    }
                    else
                    {
                        AddFailed(pointID);
                        synDeviceLedgerListener.OnPointTemplateFailed(ledgerID, deviceID, new PointID(inspectionPoint.ID), LanguageUtil.GetLanguageStr("ResSynFailed"));
                    }
                }
                else
                {
                    AddFailed(pointID);
                    synDeviceLedgerListener.OnPointTemplateFailed(ledgerID, deviceID, new PointID(inspectionPoint.ID), sync.Message);
                }
                // Reports the total point count and the current success count after each point.
                synDeviceLedgerListener.OnTemplateProcess(ledgerID, deviceID, inspectionPointList.Count, successList.Count);
            }, inspectPoint);
        }

        /// <summary>
        /// Returns true without copying when the point has no template, so such points count as
        /// successful. The dat, DC and IR copies are required, and any exception returns false. The
        /// ORB file is copied only if it exists. Files already copied before a failure are left in
        /// place.
        /// </summary>
        bool CopyFile(string storageDirectory, InspectionPoint inspectPoint)
        {
            if (inspectPoint.Template != null)
            {
                try
                {
                    string datPath = Path.Combine(storageDirectory, Path.GetFileName(inspectPoint.DatFilePath));
                    string dcPath = Path.Combine(storageDirectory, Path.GetFileName(inspectPoint.Template.DCPath));
                    string irPath = Path.Combine(storageDirectory, Path.GetFileName(inspectPoint.Template.IRPath));
                    string orbPath = Path.Combine(storageDirectory, Path.GetFileName(inspectPoint.Template.ORBPath));
                    File.Copy(inspectPoint.DatFilePath, datPath, true);
                    File.Copy(inspectPoint.Template.DCPath, dcPath, true);
                    File.Copy(inspectPoint.Template.IRPath, irPath, true);
                    if (File.Exists(inspectPoint.Template.ORBPath))
                    {
                        File.Copy(inspectPoint.Template.ORBPath, orbPath, true);
                    }
                    return true;
                }
                catch
                {
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the same handler rule as task sync: version 3 over WiFi uses the zip handler, and
        /// version 2 or 3 otherwise uses the default handler. Other or unparsable versions, and
        /// devices without a model or config, return failure without downloading.
        /// </summary>
        Result SynTemplateToLocal(InspectionPoint inspectionPoint, DeviceID deviceID)
        {
            DeviceModel device = DeviceModelManager.GetDeviceModel(deviceID.ID);
            if (device == null || device.Config == null)
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }
            ISynTemplateHandler synHandler;
            int iver = 0;
            if (int.TryParse(device.Config.Version, out iver))
            {
                if (iver == 3 && device.ConnectType == ConnectType.WiFi)
                {
                    synHandler = new SynTemplateZipHandlerImpl();
                }
                else if (iver == 2 || iver == 3)
                {
                    synHandler = new SynTemplateDefaultHandlerImpl();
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
            return synHandler.Download(ledgerID, inspectionPoint, deviceID);
        }

        /// <summary>
        /// Builds the IDs in inspectionPointList order for the begin event.
        /// </summary>
        List<PointID> GetPointIDList()
        {
            List<PointID> pointIDList = new List<PointID>();
            inspectionPointList.ForEach((InspectionPoint a) =>
            {
                pointIDList.Add(new PointID(a.ID));
            });
            return pointIDList;
        }

        /// <summary>
        /// Retries once over a snapshot of failedList, since workers change the list during the
        /// round. Points that fail again remain in failedList when OnComplate is called.
        /// </summary>
        void TrySyn()
        {
            if (failedList.Count > 0)
            {
                List<Task> taskList = new List<Task>();
                List<PointID> retryList = new List<PointID>(failedList);
                for (int i = 0; i < retryList.Count; i++)
                {
                    // Find evaluates the lambda immediately, so retryList[i] reads the current
                    // index.
                    InspectionPoint inspect = inspectionPointList.Find((InspectionPoint a) => { return string.Equals(a.ID, retryList[i].ID); });
                    taskList.Add(SynTemplateToLocal(inspect));
                }
                Task.WaitAll(taskList.ToArray());
            }
        }

        /// <summary>
        /// Matches by ID string, because each run creates new PointID objects for the same point.
        /// </summary>
        void DeleteFailed(PointID pointID)
        {
            lock (listLock)
            {
                PointID dataId = failedList.Find((PointID a) => { return string.Equals(a.ID, pointID.ID); });
                if (dataId != null)
                {
                    failedList.Remove(dataId);
                }
            }
        }
        /// <summary>
        /// Adds only when the ID is absent, so a point that fails in both rounds is listed once.
        /// </summary>
        void AddFailed(PointID pointID)
        {
            lock (listLock)
            {
                PointID dataId = failedList.Find((PointID a) => { return string.Equals(a.ID, pointID.ID); });
                if (dataId == null)
                {
                    failedList.Add(pointID);
                }
            }
        }
    }
}
