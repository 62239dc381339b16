/*
 * Downloads an inspection plan (ledger) to a device through SynLedgerDomainService, either whole
 * or reduced to chosen inspection points. Both Syn overloads first read the ledger for the device
 * from the repository resolved in the constructor. They return the repository's or the domain
 * service's failure message unchanged. The partial overload builds a trimmed copy of the ledger
 * that holds only the selected points plus the locations and devices they reference, then
 * downloads that copy.
 */
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Device.Service;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using PelriBex.Navitir.Types;
using System;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System.Collections.Generic;
using NORVAVAN.PdmIR.Domain.Helper;

namespace NORVAVAN.PdmIR.Application.Device.Service
{
    /// <summary>
    /// 设备端同步巡检计划服务
    /// </summary>
    public class SynDeviceLedgerService
    {
        private readonly IDeviceLedgerRepository deviceLedgerRepository;
        /// <summary>
        /// 构造函数
        /// </summary>
        public SynDeviceLedgerService()
        {
            this.deviceLedgerRepository = IoCHelper.GetInstance<IDeviceLedgerRepository>();
        }
        /// <summary>
        /// 根据巡检计划ID同步巡检计划
        /// </summary>
        /// <param name="ledgerID">巡检计划ID</param>
        /// <param name="deviceID">设备ID</param>
        /// <returns>同步执行结果</returns>
        public AppServiceResult Syn(LedgerID ledgerID, DeviceID deviceID)
        {
            var ledgerResult = deviceLedgerRepository.GetLedger(ledgerID, deviceID);
            if (ledgerResult.IsSuccess)
            {
                // A new domain service instance is created for each call, and the ledger is passed
                // on as read.
                var synResult = new SynLedgerDomainService().Download(ledgerResult.Data, deviceID);
                if (synResult.IsSuccess)
                {
                    return AppServiceResult.Successed();
                }
                return AppServiceResult.Failed(synResult.Message);
            }
            return AppServiceResult.Failed(ledgerResult.Message);
        }
        /// <summary>
        /// 同步指定的巡检点信息
        /// </summary>
        /// <param name="ledgerID">巡检计划ID</param>
        /// <param name="inspectionPointDTOList">巡检点描述列表</param>
        /// <param name="deviceID">设备ID</param>
        /// <returns>同步执行结果</returns>
        public AppServiceResult Syn(LedgerID ledgerID, List<InspectionPointDTO> inspectionPointDTOList, DeviceID deviceID)
        {
            var ledgerResult = deviceLedgerRepository.GetLedger(ledgerID, deviceID);
            if (ledgerResult.IsSuccess)
            {
                var ledger = ledgerResult.Data;
                // Two clones leave the loaded ledger untouched: cloneLedger is the source to pick
                // from, and downLedger becomes what is sent.
                var cloneLedger = ledger.CloneLedger();//需要下载的数据
                var downLedger = ledger.CloneLedger();
                // Emptying the three lists keeps downLedger's other ledger data while its points,
                // locations and devices are rebuilt from the selection below.
                downLedger.LocationList.Clear();
                downLedger.DeviceList.Clear();
                downLedger.InspectionPointList.Clear();
                foreach (var inspectionPoint in cloneLedger.InspectionPointList)
                {
                    // Points are chosen by exact ID match against the DTO list. DTO IDs with no
                    // matching point are ignored.
                    if (inspectionPointDTOList.Exists(a=>string.Equals(a.ID,inspectionPoint.ID)))//需要下载的巡检点
                    {
                        downLedger.InspectionPointList.Add(inspectionPoint);//已下载的巡检点
                        // A location is added only once even when several chosen points share it.
                        // For example, if points A and B are both in location L, L is added only
                        // while handling A.
                        if (!downLedger.LocationList.Exists(delegate (Location a) { return string.Equals(a.ID, inspectionPoint.LocationID); }))
                        {
                            var location = cloneLedger.LocationList.Find(delegate (Location a) { return string.Equals(a.ID, inspectionPoint.LocationID); });
                            downLedger.LocationList.Add(location);
                        }

                        // Devices are deduplicated the same way, by the point's DeviceID.
                        if (!downLedger.DeviceList.Exists(delegate (Domain.Ledger.Entity.Device a) { return string.Equals(a.ID, inspectionPoint.DeviceID); }))
                        {
                            var deviceItem = cloneLedger.DeviceList.Find(delegate (Domain.Ledger.Entity.Device a) { return string.Equals(a.ID, inspectionPoint.DeviceID); });
                            downLedger.DeviceList.Add(deviceItem);
                        }
                    }
                }

                // If no ID matched, the ledger is still downloaded, with empty point, location and
                // device lists.
                var synResult = new SynLedgerDomainService().Download(downLedger, deviceID);
                if (synResult.IsSuccess)
                {
                    return AppServiceResult.Successed();
                }
                return AppServiceResult.Failed(synResult.Message);

            }
            return AppServiceResult.Failed(ledgerResult.Message);
        }
        
    }
}
