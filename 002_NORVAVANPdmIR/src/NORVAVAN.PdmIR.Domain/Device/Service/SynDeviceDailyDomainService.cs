/*
 * Syncs a device's daily inspection data for one ledger into local storage, reporting progress
 * through an ISynDeviceDailyListener. Both public overloads call OnBegin and fetch the ledger held
 * on the device, reporting OnFailed with the repository's message if that fails. The overload that
 * takes point IDs first trims that ledger down to the requested inspection points. The private
 * overload asks QuerySynInspectDataDomainService for the records still to sync and hands them,
 * with the local ledger and the listener, to the device ledger daily repository. When there is
 * nothing to sync it calls OnComplate directly with two empty ID lists.
 */
using System;
using System.Collections.Generic;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain;

namespace NORVAVAN.PdmIR.Domain.Device.Service
{
    using Device = NORVAVAN.PdmIR.Domain.Ledger.Entity.Device;
    using Ledger = NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger;

    /// <summary>
    /// 同步Device的日常任务数据到本地
    /// </summary>
    public class SynDeviceDailyDomainService
    {
        #region 资源库引用

        private readonly IDeviceLedgerRepository deviceLedgerRepository = IoCHelper.GetInstance<IDeviceLedgerRepository>();
        private readonly IDeviceLedgerDailyRepository deviceLedgerDailyRepository = IoCHelper.GetInstance<IDeviceLedgerDailyRepository>();
        private readonly ILedgerRepository ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        #endregion

        /// <summary>
        /// 同步Device的日常任务数据到本地
        /// </summary>
        /// <param name="ledgerID">巡视点表主键ID.</param>
        /// <param name="deviceID">设备ID.</param>
        /// <param name="synDeviceDailyListener">同步巡度日常</param>
        public void SynToLocal(LedgerID ledgerID, DeviceID deviceID,ISynDeviceDailyListener synDeviceDailyListener)
        {
            synDeviceDailyListener.OnBegin(ledgerID, deviceID);
            //查询装置上的Deviceledger
            Result<Ledger> ledgerResult = deviceLedgerRepository.GetLedger(ledgerID, deviceID);
            if (ledgerResult.IsSuccess)
            {
                var ledger = ledgerResult.Data;
                // The whole device ledger is synced, with no point filtering.
                SynToLocal(ledger, ledgerID, deviceID, synDeviceDailyListener);
            }
            else
            {
                synDeviceDailyListener.OnFailed(ledgerID, deviceID, ledgerResult.Message);
            }
        }
        /// <summary>
        /// 同步Device的日常任务数据到本地
        /// </summary>
        /// <param name="ledgerID">巡视点表主键ID.</param>
        /// <param name="pointIDList">需要同步的巡视点ID.</param>
        /// <param name="deviceID">设备ID.</param>
        /// <param name="synDeviceDailyListener">同步巡度日常</param>
        public void SynToLocal(LedgerID ledgerID, List<PointID> pointIDList,DeviceID deviceID, ISynDeviceDailyListener synDeviceDailyListener)
        {
            synDeviceDailyListener.OnBegin(ledgerID, deviceID);
            //查询装置上的Deviceledger
            Result<Ledger> ledgerResult = deviceLedgerRepository.GetLedger(ledgerID, deviceID);
            if (ledgerResult.IsSuccess)
            {
                var ledger = ledgerResult.Data;
                // Only the selected points, and the locations and devices they reference, go on to
                // the sync.
                var importLedger = GetImportLedger(ledger, pointIDList);
                SynToLocal(importLedger, ledgerID, deviceID, synDeviceDailyListener);
            }
            else
            {
                synDeviceDailyListener.OnFailed(ledgerID, deviceID, ledgerResult.Message);
            }
        }

        /// <summary>
        /// 同步Device的日常任务数据到本地
        /// </summary>
        /// <param name="deviceLedger">装置上的台账.</param>
        /// <param name="ledgerID">巡视点表主键ID.</param>
        /// <param name="deviceID">设备ID.</param>
        /// <param name="synDeviceDailyListener">同步巡度日常</param>
        private void SynToLocal(Ledger deviceLedger, LedgerID ledgerID, DeviceID deviceID, ISynDeviceDailyListener synDeviceDailyListener)
        {
            //先查询出未同步的数据
            Result<List<DailyInspectData>> downloadDataResult = new QuerySynInspectDataDomainService().Query(deviceLedger, deviceID);
            if (downloadDataResult.IsSuccess)
            {
                var downloadDataList = downloadDataResult.Data;
                if (downloadDataList.Count > 0)
                {
                    // The local ledger is loaded only when there is something to sync.
                    var localLedger = ledgerRepository.GetLedger(ledgerID);
                    // The listener is passed on, so reporting for this path happens inside the
                    // repository call rather than here.
                    deviceLedgerDailyRepository.SynToLocal(deviceLedger, localLedger, downloadDataList, deviceID, synDeviceDailyListener);
                }
                else
                {
                    // Nothing to sync still counts as completion, with two empty ID lists.
                    synDeviceDailyListener.OnComplate(ledgerID, deviceID, new List<InspectDataID>(), new List<InspectDataID>());
                }
            }
            else
            {
                synDeviceDailyListener.OnFailed(ledgerID, deviceID, downloadDataResult.Message);
            }
        }

        /// <summary>
        /// Builds a reduced ledger holding only the inspection points whose ID is in devicePointID,
        /// plus the location and device that each of them references, each added once by ID. One
        /// clone is emptied to receive the selection and the other is read from, so the input
        /// ledger's own lists are not cleared here.
        /// </summary>
        private Ledger GetImportLedger(Ledger deviceLedger, List<PointID> devicePointID)
        {
            var bigLedger = deviceLedger.CloneLedger();
            var tashLedger = deviceLedger.CloneLedger();
            // Only the three lists are cleared; everything else on the clone is kept as cloned.
            tashLedger.LocationList.Clear();
            tashLedger.DeviceList.Clear();
            tashLedger.InspectionPointList.Clear();
            foreach (var inspectionPoint in bigLedger.InspectionPointList)
            {
                if (devicePointID.Exists(a => String.Equals(a.ID, inspectionPoint.ID)))
                {
                    tashLedger.InspectionPointList.Add(inspectionPoint);
                    // Two selected points at the same location add that location only once; the
                    // device list below works the same way.
                    if (!tashLedger.LocationList.Exists(a => string.Equals(a.ID, inspectionPoint.LocationID)))
                    {
                        var location = bigLedger.LocationList.Find(a => String.Equals(a.ID, inspectionPoint.LocationID));
                        tashLedger.LocationList.Add(location);
                    }

                    if (!tashLedger.DeviceList.Exists(a => string.Equals(a.ID, inspectionPoint.DeviceID)))
                    {
                        Device device = bigLedger.DeviceList.Find(a => String.Equals(a.ID, inspectionPoint.DeviceID));
                        tashLedger.DeviceList.Add(device);
                    }
                }
            }
            return tashLedger;
        }
    }
}
