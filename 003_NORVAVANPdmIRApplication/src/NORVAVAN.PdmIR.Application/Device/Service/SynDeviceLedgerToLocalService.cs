/*
 * Runs the domain sync of a device inspection ledger to local storage on a thread-pool thread via
 * Task.Run, so callers can await it without blocking. Outcomes are reported through the
 * caller-supplied listener rather than a return value. Each call creates its own
 * SynDeviceLedgerDomainService. An exception thrown inside the work surfaces to the caller at the
 * await.
 */
using NORVAVAN.PdmIR.Domain.Device.Service;
using PelriBex.Navitir.Types;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NORVAVAN.PdmIR.Application.Device.Service
{
    public class SynDeviceLedgerToLocalService
    {
        /// <summary>
        /// 同步设备巡视账本到本地
        /// </summary>
        public async System.Threading.Tasks.Task Syn(LedgerID ledgerID, DeviceID deviceID, ISynDeviceLedgerListener synDeviceLedgerListener)
        {
            await System.Threading.Tasks.Task.Run(() =>
            {
                SynDeviceLedgerDomainService synDeviceLedgerDomainService = new SynDeviceLedgerDomainService();
                synDeviceLedgerDomainService.SynToLocal(ledgerID, deviceID, synDeviceLedgerListener);
            });
        }

        /// <summary>
        /// 同步设备巡视账本到本地
        /// </summary>
        public async System.Threading.Tasks.Task Syn(LedgerID ledgerID, List<PointID> pointIDList, DeviceID deviceID, ISynDeviceLedgerListener synDeviceLedgerListener)
        {
            // Same as the other overload, but passes the point ID list through so that only those
            // points are synced.
            await System.Threading.Tasks.Task.Run(() =>
            {
                SynDeviceLedgerDomainService synDeviceLedgerDomainService = new SynDeviceLedgerDomainService();
                synDeviceLedgerDomainService.SynToLocal(ledgerID, pointIDList, deviceID, synDeviceLedgerListener);
            });
        }
    }
}
