/*
 * Runs the domain sync of daily inspection data off the calling thread. Each overload creates a
 * new SynDeviceDailyDomainService and passes its arguments and listener straight to SynToLocal.
 */
using NORVAVAN.PdmIR.Domain.Device.Service;
using PelriBex.Navitir.Types;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NORVAVAN.PdmIR.Application.Device.Service
{
    public class SynDeviceDailyToLocalService
    {
        /// <summary>
        /// 同步设备日巡检数据到本地
        /// </summary>
        public async System.Threading.Tasks.Task Syn(LedgerID ledgerID, DeviceID deviceID, ISynDeviceDailyListener synDeviceDailyListener)
        {
            // Task.Run moves the blocking sync onto a thread-pool thread, and awaiting it passes
            // any exception from SynToLocal back to the caller.
            await System.Threading.Tasks.Task.Run(() =>
            {
                SynDeviceDailyDomainService SynDeviceDailyDomainService = new SynDeviceDailyDomainService();
                SynDeviceDailyDomainService.SynToLocal(ledgerID, deviceID, synDeviceDailyListener);
            });
        }

        /// <summary>
        /// 同步设备点的日巡检数据到本地
        /// </summary>
        public async System.Threading.Tasks.Task Syn(LedgerID ledgerID, List<PointID> pointIDList, DeviceID deviceID, ISynDeviceDailyListener synDeviceDailyListener)
        {
            // Like the overload above, but limited to the listed points.
            await System.Threading.Tasks.Task.Run(() =>
            {
                SynDeviceDailyDomainService SynDeviceDailyDomainService = new SynDeviceDailyDomainService();
                SynDeviceDailyDomainService.SynToLocal(ledgerID, pointIDList, deviceID, synDeviceDailyListener);
            });
        }
    }
}
