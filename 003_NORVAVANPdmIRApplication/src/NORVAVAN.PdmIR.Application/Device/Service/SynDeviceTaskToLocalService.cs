/*
 * Runs the domain sync of an inspection task off the calling thread, using a new
 * SynDeviceTaskDomainService each call.
 */
using NORVAVAN.PdmIR.Domain.Device.Service;
using PelriBex.Navitir.Types;
using System.Threading.Tasks;

namespace NORVAVAN.PdmIR.Application.Device.Service
{
   public class SynDeviceTaskToLocalService
    {
        /// <summary>
        /// 同步巡视任务到本地
        /// </summary>
        public async System.Threading.Tasks.Task Syn(TaskID taskID, DeviceID deviceID, ISynDeviceTaskListener synDeviceTaskListener)
        {
            // Awaiting the Task.Run passes any exception from SynToLocal back to the caller.
            await System.Threading.Tasks.Task.Run(() =>
            {
                SynDeviceTaskDomainService synDeviceTaskDomainService = new SynDeviceTaskDomainService();
                synDeviceTaskDomainService.SynToLocal(taskID, deviceID, synDeviceTaskListener);
            });
        }
    }
}
