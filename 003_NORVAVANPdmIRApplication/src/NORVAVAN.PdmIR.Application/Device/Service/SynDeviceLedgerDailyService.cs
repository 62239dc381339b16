/*
 * Synchronises a device's inspection ledger and its daily inspect data into local storage. Each
 * path loads the device ledger, asks QuerySynInspectDataDomainService which inspect data needs
 * syncing, and hands that list to DownloadDeviceDailyService together with a local ledger and the
 * device ledger. The Syn overloads without a point list first download the ledger structure inside
 * a unit of work. The point-list overload skips that step and syncs data for a filtered copy of
 * the ledger. SynDaily syncs data only.
 */
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Device.Service;
using NORVAVAN.PdmIR.Domain.Helper;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using PelriBex.Navitir.Types;
using System;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Device.Service
{
    /// <summary>
    /// 巡检账本任务下载和数据下载
    /// </summary>
    public class SynDeviceLedgerDailyService
    {
        private readonly IDeviceLedgerRepository deviceLedgerRepository = IoCHelper.GetInstance<IDeviceLedgerRepository>();
        private readonly ILedgerRepository ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        private readonly SynLedgerDomainService domainSynLederService = new SynLedgerDomainService();
        /// <summary>
        /// One unit-of-work instance per service object, reused by every call that begins, commits
        /// or rolls back on it.
        /// </summary>
        private IUnitOfWork unitWork = IoCHelper.GetInstance<IUnitOfWork>();

        /// <summary>
        /// 根据ID同步账本
        /// </summary>
        public AppServiceResult Syn(LedgerID deviceLedgerID, DeviceID deviceID)
        {
            Result<Domain.Ledger.Entity.Ledger> result = deviceLedgerRepository.GetLedger(deviceLedgerID, deviceID);
            if (!result.IsSuccess)
            {
                return AppServiceResult.Failed(result.Message);
            }
            // The unit of work spans only the ledger structure download; it is begun after the
            // device lookup, so a failed lookup leaves nothing to roll back.
            unitWork.Begin();

            Domain.Ledger.Entity.Ledger ledger = result.Data;
            Result<Domain.Ledger.Entity.Ledger> synLedgerResult = domainSynLederService.Download(ledger, deviceID);
            if (!synLedgerResult.IsSuccess)
            {
                unitWork.Rollback();
                return AppServiceResult.Failed(synLedgerResult.Message);
            }

            // The commit comes before the inspect-data sync. A later failure in that sync returns
            // Failed but does not undo the ledger already committed.
            unitWork.Commit();

            //巡视数据同步
            Domain.Ledger.Entity.Ledger synLedger = synLedgerResult.Data;
            // The sync query compares against the device ledger, while the download below receives
            // the ledger returned by Download as its first argument.
            Result<List<DailyInspectData>> querySynDailyInspectDataResult = new QuerySynInspectDataDomainService().Query(ledger, deviceID);
            if (querySynDailyInspectDataResult.IsSuccess)
            {
                Result downloadSynDailyInspectDataResult = new DownloadDeviceDailyService().Download(synLedger, ledger, querySynDailyInspectDataResult.Data, deviceID);
                if (downloadSynDailyInspectDataResult.IsSuccess)
                {
                    return AppServiceResult.Successed();
                }
                return AppServiceResult.Failed(downloadSynDailyInspectDataResult.Message);
            }
            return AppServiceResult.Failed(querySynDailyInspectDataResult.Message);
        }

        /// <summary>
        /// 根据ID和点列表同步账本
        /// </summary>
        public AppServiceResult Syn(LedgerID deviceLedgerID, List<InspectionPointDTO> inspectionPointDTOList, DeviceID deviceID)
        {
            // Unlike the two-argument Syn, this path never downloads the ledger structure and
            // never uses the unit of work; it only syncs inspect data for the selected points.
            Result<Domain.Ledger.Entity.Ledger> result = deviceLedgerRepository.GetLedger(deviceLedgerID, deviceID);
            if (!result.IsSuccess)
            {
                return AppServiceResult.Failed(result.Message);
            }
            Domain.Ledger.Entity.Ledger ledger = result.Data;

            //复制账本对象
            Domain.Ledger.Entity.Ledger srcLedger = ledger.CloneLedger();
            //复制账本头信息对象-目标账本头
            Domain.Ledger.Entity.Ledger tarLedger = ledger.CloneLedger();
            // Leaves the target clone with the header only, so it ends up holding just the
            // selected points and what they refer to.
            tarLedger.LocationList.Clear();
            tarLedger.DeviceList.Clear();
            tarLedger.InspectionPointList.Clear();

            //点过滤
            foreach (InspectionPoint inspectionPoint in srcLedger.InspectionPointList)
            {
                // Example: with selected IDs {P1, P3} and points P1(L1, D1), P2(L1, D2), P3(L1,
                // D1), the target gets P1 and P3. It gets location L1 and device D1 once each,
                // because the Exists checks skip repeats.
                if (inspectionPointDTOList.Exists(a => string.Equals(a.ID, inspectionPoint.ID)))
                {
                    tarLedger.InspectionPointList.Add(inspectionPoint);
                    //位置过滤
                    if (!tarLedger.LocationList.Exists(a => string.Equals(a.ID, inspectionPoint.LocationID)))
                    {
                        //根据巡视点位置ID查到账本中指定位置,加入指定位置列表
                        Location location = srcLedger.LocationList.Find(a => string.Equals(a.ID, inspectionPoint.LocationID));
                        tarLedger.LocationList.Add(location);
                    }
                    //设备过滤
                    if (!tarLedger.DeviceList.Exists(a => string.Equals(a.ID, inspectionPoint.DeviceID)))
                    {
                        //根据巡视点设备ID查到账本中指定设备,加入指定设备列表
                        Domain.Ledger.Entity.Device device = srcLedger.DeviceList.Find(a => string.Equals(a.ID, inspectionPoint.DeviceID));
                        tarLedger.DeviceList.Add(device);
                    }
                }
            }

            // Loads the local ledger with the same ID through ILedgerRepository; this call returns
            // the ledger directly, not wrapped in a Result.
            Domain.Ledger.Entity.Ledger oldLedger = ledgerRepository.GetLedger(new LedgerID(deviceLedgerID.ID));
            //巡视数据同步
            //设备端巡视账本Local账本对比,获取本地账本需要的账本金字塔信息
            Result<List<DailyInspectData>> querySynDailyInspectDataResult = new QuerySynInspectDataDomainService().Query(tarLedger, deviceID);
            if (querySynDailyInspectDataResult.IsSuccess)
            {
                // The local ledger is passed first and the filtered device ledger second, the same
                // order SynDaily uses.
                Result downloadSynDailyInspectDataResult = new DownloadDeviceDailyService().Download(oldLedger, tarLedger, querySynDailyInspectDataResult.Data, deviceID);
                if (downloadSynDailyInspectDataResult.IsSuccess)
                {
                    return AppServiceResult.Successed();
                }
                return AppServiceResult.Failed(downloadSynDailyInspectDataResult.Message);
            }
            return AppServiceResult.Failed(querySynDailyInspectDataResult.Message);
        }

        /// <summary>
        /// 根据ID下载巡视数据
        /// </summary>
        public AppServiceResult SynDaily(LedgerID deviceLedgerID, DeviceID deviceID)
        {
            // The local ledger is loaded before the device lookup. A failed device lookup returns
            // its message without using it.
            Domain.Ledger.Entity.Ledger ledger = ledgerRepository.GetLedger(new LedgerID(deviceLedgerID.ID));
            Result<Domain.Ledger.Entity.Ledger> result = deviceLedgerRepository.GetLedger(deviceLedgerID, deviceID);
            if (!result.IsSuccess)
            {
                return AppServiceResult.Failed(result.Message);
            }
            Domain.Ledger.Entity.Ledger deviceLedger = result.Data;
            Result<List<DailyInspectData>> querySynDailyInspectDataResult = new QuerySynInspectDataDomainService().Query(deviceLedger, deviceID);
            if (querySynDailyInspectDataResult.IsSuccess)
            {
                // Only inspect data is synced here; the ledger structure is not downloaded and no
                // unit of work is opened.
                Result downloadSynDailyInspectDataResult = new DownloadDeviceDailyService().Download(ledger, deviceLedger, querySynDailyInspectDataResult.Data, deviceID);
                if (downloadSynDailyInspectDataResult.IsSuccess)
                {
                    return AppServiceResult.Successed();
                }
                return AppServiceResult.Failed(downloadSynDailyInspectDataResult.Message);
            }
            return AppServiceResult.Failed(querySynDailyInspectDataResult.Message);
        }

        /// <summary>
        /// Follows the same steps as the two-argument Syn: a ledger download under the unit of
        /// work, then the inspect-data sync.
        /// </summary>
        public AppServiceResult Syn(LedgerID deviceLedgerID, DeviceID deviceID, TaskProcess taskProcess)
        {
            Result<Domain.Ledger.Entity.Ledger> result = deviceLedgerRepository.GetLedger(deviceLedgerID, deviceID);
            if (!result.IsSuccess)
            {
                return AppServiceResult.Failed(result.Message);
            }
            unitWork.Begin();

            Domain.Ledger.Entity.Ledger ledger = result.Data;
            Result<Domain.Ledger.Entity.Ledger> synLedgerResult = domainSynLederService.Download(ledger, deviceID);
            if (!synLedgerResult.IsSuccess)
            {
                unitWork.Rollback();
                return AppServiceResult.Failed(synLedgerResult.Message);
            }

            unitWork.Commit();

            //巡视数据同步
            Domain.Ledger.Entity.Ledger synLedger = synLedgerResult.Data;
            Result<List<DailyInspectData>> querySynDailyInspectDataResult = new QuerySynInspectDataDomainService().Query(ledger, deviceID);
            if (querySynDailyInspectDataResult.IsSuccess)
            {
                Result downloadSynDailyInspectDataResult = new DownloadDeviceDailyService().Download(synLedger, ledger, querySynDailyInspectDataResult.Data, deviceID);
                if (downloadSynDailyInspectDataResult.IsSuccess)
                {
                    return AppServiceResult.Successed();
                }
                return AppServiceResult.Failed(downloadSynDailyInspectDataResult.Message);
            }
            return AppServiceResult.Failed(querySynDailyInspectDataResult.Message);
        }
    }
}
