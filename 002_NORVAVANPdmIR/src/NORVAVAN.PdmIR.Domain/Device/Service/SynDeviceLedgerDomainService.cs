/*
 * Synchronizes ledgers between a device and local storage, reporting progress to an
 * ISynDeviceLedgerListener. Downloads take either the whole device ledger or a copy trimmed to
 * chosen points. Both paths run the private SynToLocal, which validates the ledger with
 * ImportLedgerChecker, finds points needing templates through the base class, saves the ledger
 * inside a unit of work, and then has the device ledger repository copy the templates. Uploads
 * load the local ledger, ask the device repository which point templates need syncing, and push
 * those. Each public call starts with OnBegin, and lookup, check and save failures are reported
 * through OnFailed.
 */
using System;
using System.Collections.Generic;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Helper;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Service;

namespace NORVAVAN.PdmIR.Domain.Device.Service
{
    /// <summary>
    /// 同步设备 设备台账DomainService
    /// </summary>
    public class SynDeviceLedgerDomainService : SynLedgerDomainBaseService
    {

        private readonly IDeviceLedgerRepository deviceLedgerRepository;
        private readonly ILedgerRepository ledgerRepository;
        /// <summary>
        /// Instance-wide unit of work. Begin, followed by either Commit or Rollback, brackets each
        /// ledger save in the shared SynToLocal.
        /// </summary>
        private IUnitOfWork unitWork = IoCHelper.GetInstance<IUnitOfWork>();

        public SynDeviceLedgerDomainService()
        {
            deviceLedgerRepository = IoCHelper.GetInstance<IDeviceLedgerRepository>();
            ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        }

        /// <summary>
        /// 从设备下载设备台账
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="deviceID"></param>
        /// <param name="synDeviceLedgerListener"></param>
        /// <returns></returns>
        public Result<Ledger.Entity.Ledger> SynToLocal(LedgerID ledgerID, DeviceID deviceID, ISynDeviceLedgerListener synDeviceLedgerListener)
        {
            synDeviceLedgerListener.OnBegin(ledgerID, deviceID);

            // Reads the ledger from the device. On failure, the listener is told and the same
            // result is returned.
            Result<Ledger.Entity.Ledger> deviceLedgerResult = FindLedger(ledgerID, deviceID);

            if (deviceLedgerResult.IsSuccess)
            {

                Ledger.Entity.Ledger deviceLedger = deviceLedgerResult.Data;

                return SynToLocal(deviceLedger, ledgerID, deviceID, synDeviceLedgerListener);

            }
            else
            {

                synDeviceLedgerListener.OnFailed(ledgerID, deviceID, deviceLedgerResult.Message);

                return deviceLedgerResult;
            }
        }

        /// <summary>
        /// 从设备下载设备台账
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="pointIDList"></param>
        /// <param name="deviceID"></param>
        /// <param name="synDeviceLedgerListener"></param>
        /// <returns></returns>
        public Result<Ledger.Entity.Ledger> SynToLocal(LedgerID ledgerID, List<PointID> pointIDList, DeviceID deviceID, ISynDeviceLedgerListener synDeviceLedgerListener)
        {
            synDeviceLedgerListener.OnBegin(ledgerID, deviceID);

            Result<Ledger.Entity.Ledger> deviceLedgerResult = FindLedger(ledgerID, deviceID);

            if (deviceLedgerResult.IsSuccess)
            {

                // Narrows the device ledger to the requested points before it is imported.
                Ledger.Entity.Ledger deviceLedger = GetImportLedger(deviceLedgerResult.Data, pointIDList);

                return SynToLocal(deviceLedger, ledgerID, deviceID, synDeviceLedgerListener);

            }
            else
            {

                synDeviceLedgerListener.OnFailed(ledgerID, deviceID, deviceLedgerResult.Message);

                return deviceLedgerResult;
            }
        }

        /// <summary>
        /// Shared import path for both public SynToLocal overloads, taking an already chosen device
        /// ledger.
        /// </summary>
        private Result<Ledger.Entity.Ledger> SynToLocal(Ledger.Entity.Ledger deviceLedger, LedgerID ledgerID, DeviceID deviceID, ISynDeviceLedgerListener synDeviceLedgerListener)
        {
            ImportLedgerChecker ledgerChecker = new ImportLedgerChecker ();
            // The checker's Data is used as the local counterpart. The template list is computed
            // before SaveLedger, so it compares device points against the local ledger as it stood
            // before the save.
            Result<Ledger.Entity.Ledger> checkResult = ledgerChecker.Check(deviceLedger);


            if (checkResult.IsSuccess)
            {
                Ledger.Entity.Ledger localLedger = checkResult.Data;

                List<InspectionPoint> downloadList = FindNeedDownloadTemplateInspectPoint(deviceLedger, localLedger);

                unitWork.Begin();

                Result<Ledger.Entity.Ledger> impotLedgerResult = SaveLedger(deviceLedger, localLedger);

                if(impotLedgerResult.IsSuccess){

                    if (downloadList.Count > 0)
                    {

                        // Template sync runs while the unit of work is still open, and the work is
                        // committed whatever its outcome. Only the sync's success flag is carried
                        // into the returned result, with the saved ledger as Data.
                        Result result = deviceLedgerRepository.SynTemplateToLocal(deviceLedger, impotLedgerResult.Data, downloadList, deviceID, synDeviceLedgerListener);

                        unitWork.Commit();

                        return new Result<Ledger.Entity.Ledger>(result.IsSuccess) { Data = impotLedgerResult.Data };
                    }
                    else
                    {
                        unitWork.Commit();

                        // With no templates to copy, completion is reported here with two empty
                        // point lists.
                        synDeviceLedgerListener.OnComplate(ledgerID, deviceID, new List<PointID>(), new List<PointID>());

                        return impotLedgerResult;
                    }
                    
                }else{

                    // A failed save undoes the unit of work before the failure is reported.
                    unitWork.Rollback();

                    synDeviceLedgerListener.OnFailed(ledgerID, deviceID, impotLedgerResult.Message);

                    return impotLedgerResult;
                }
            }
            else
            {
                synDeviceLedgerListener.OnFailed(ledgerID, deviceID, checkResult.Message);

                return checkResult;
            }
        }

        /// <summary>
        /// 同步到设备
        /// </summary>
        public void SynToDevice(LedgerID ledgerID, DeviceID deviceID, ISynDeviceLedgerListener synDeviceLedgerListener)
        {
            synDeviceLedgerListener.OnBegin(ledgerID, deviceID);

            // The local ledger comes from the local repository; the device repository decides
            // which of its point templates need uploading.
            Ledger.Entity.Ledger localLedger = FindLedger(ledgerID);

            Result<List<InspectionPoint>> inspectPointListResult = FindNeedUploadTemplateInspectPoint(localLedger, deviceID);

            if (inspectPointListResult.IsSuccess)
            {

                List<InspectionPoint> uploadList = inspectPointListResult.Data;

                // The upload outcome reaches the caller only through the listener, since this
                // method returns nothing.
                deviceLedgerRepository.SynTemplateToDevice(localLedger, uploadList, deviceID, synDeviceLedgerListener);

            }
            else
            {
                synDeviceLedgerListener.OnFailed(ledgerID, deviceID, inspectPointListResult.Message);
            }

        }

        private Result<List<InspectionPoint>> FindNeedUploadTemplateInspectPoint(Ledger.Entity.Ledger localLedger, DeviceID deviceID)
        {
            return deviceLedgerRepository.GetNeedSynInspectTemplatePoints(localLedger, deviceID);
        }



        private Ledger.Entity.Ledger FindLedger(LedgerID ledgerID)
        {
            return ledgerRepository.GetLedger(ledgerID);
        }

        private Result<Ledger.Entity.Ledger> FindLedger(LedgerID ledgerID, DeviceID deviceID)
        {
            return deviceLedgerRepository.GetLedger(ledgerID, deviceID);
        }

        /// <summary>
        /// Builds a ledger clone holding only the points whose IDs are in devicePointID, plus the
        /// locations and devices those points reference, each added once. One clone is emptied and
        /// refilled while a second clone is read as the source.
        /// </summary>
        private Ledger.Entity.Ledger GetImportLedger(Ledger.Entity.Ledger deviceLedger, List<PointID> devicePointID)
        {
            Ledger.Entity.Ledger clone = deviceLedger.CloneLedger()as Ledger.Entity.Ledger;

            Ledger.Entity.Ledger result = deviceLedger.CloneLedger() as Ledger.Entity.Ledger;
            result.LocationList.Clear();
            result.DeviceList.Clear();
            result.InspectionPointList.Clear();

            foreach (var inspectionPoint in clone.InspectionPointList)
            {
                // For example, requesting A and C from points A, B and C, where A and C share
                // location L1, yields points A and C and a single L1.
                if (devicePointID.Exists((a) => { return string.Equals(a.ID, inspectionPoint.ID); }))
                {
                    result.InspectionPointList.Add(inspectionPoint);

                    if (!result.LocationList.Exists(a => string.Equals(a.ID, inspectionPoint.LocationID)))
                    {
                        Location location = clone.LocationList.Find(a => string.Equals(a.ID, inspectionPoint.LocationID));
                        result.LocationList.Add(location);
                    }

                    if (!result.DeviceList.Exists(a => string.Equals(a.ID, inspectionPoint.DeviceID)))
                    {
                        Ledger.Entity.Device device = clone.DeviceList.Find(a => string.Equals(a.ID, inspectionPoint.DeviceID));
                        result.DeviceList.Add(device);
                    }
                }
            }

            return result;
        }

    }
}
