/*
 * Replaces the local copy of a task with the version held on a device. The device task is fetched
 * first, and then a unit of work begins. Any existing local task has its data directory moved
 * aside to a "_bak" path and its record deleted. The task's ledger is fetched from the device and
 * downloaded through the domain service. Then the task is downloaded along with the old local data
 * and the synced ledger. If every step succeeds, the unit of work commits and the backup directory
 * is deleted. If any step throws, the unit of work rolls back and the backup directory is moved
 * back to its original path.
 */
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Device.Service;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using PelriBex.Navitir.Types;
using System;
using System.IO;
using NORVAVAN.PdmIR.Domain.Helper;

namespace NORVAVAN.PdmIR.Application.Device.Service
{
    /// <summary>
    /// 设备端同步任务服务
    /// </summary>
    public class SynDeviceTaskService
    {
        /// <summary>
        /// Each repository is resolved from the container when the service is constructed. The two
        /// services below are created directly with new.
        /// </summary>
        private IDeviceTaskRepository deviceTaskRepository = IoCHelper.GetInstance<IDeviceTaskRepository>();
        private ITaskRepository taskRepository = IoCHelper.GetInstance<ITaskRepository>();
        private IUnitOfWork unitWork = IoCHelper.GetInstance<IUnitOfWork>();
        private DownloadDeviceTaskService downloadDeviceTaskService = new DownloadDeviceTaskService();
        private readonly IDeviceLedgerRepository deviceLedgerRepository = IoCHelper.GetInstance<IDeviceLedgerRepository>();
        private readonly SynLedgerDomainService domainSynLederService = new SynLedgerDomainService();
        /// <summary>
        /// 按照指定的任务同步任务到指定的设备
        /// </summary>
        /// <param name="taskID">任务ID</param>
        /// <param name="deviceID">设备ID</param>
        /// <returns>执行结果</returns>
        public AppServiceResult Syn(TaskID taskID, DeviceID deviceID)
        {
            // This runs outside the try block, so an exception here is not handled by the rollback
            // and restore logic below.
            var result = deviceTaskRepository.GetTask(new TaskID(taskID.ID), deviceID);
            // Declared outside the try so the catch block can restore the moved directory.
            string bakTaskDataDirectory = null;
            TaskData localTaskData = null;
            try
            {
                // Opens the unit of work that is closed by Commit on success or Rollback in the
                // catch.
                unitWork.Begin();
                //移动本地任务
                localTaskData = taskRepository.GetTask(new TaskID(taskID.ID));
                if (localTaskData != null)
                {
                    // For example, a data directory D is moved to D_bak. This frees the original
                    // path for the download and keeps the old files for restoring.
                    bakTaskDataDirectory = localTaskData.DataDirectory + "_bak";
                    Directory.Move(localTaskData.DataDirectory, bakTaskDataDirectory);
                    //删除本地任务
                    taskRepository.Delete(localTaskData);
                }

                //先同步任务关联的巡检计划
                var ledgerResult = deviceLedgerRepository.GetLedger(new LedgerID(result.Data.LedgerID), deviceID);
                if (!ledgerResult.IsSuccess)
                {
                    // Turning the failure into an exception routes it to the catch, which rolls
                    // back and restores the backup.
                    throw new Exception(ledgerResult.Message);
                }
                Domain.Ledger.Entity.Ledger ledger = ledgerResult.Data;
                Result<Domain.Ledger.Entity.Ledger> ledgerSynResult = domainSynLederService.Download(ledger, deviceID);
                Domain.Ledger.Entity.Ledger ledgerSyn = null;
                // A failed ledger download does not stop the sync: ledgerSyn stays null and is
                // passed to the task download as null.
                if (ledgerSynResult.IsSuccess)
                {
                    ledgerSyn = ledgerSynResult.Data;
                }
                //下载任务
                var downResult = downloadDeviceTaskService.Download(result.Data, localTaskData, ledgerSyn, deviceID);
                if (!downResult.IsSuccess)
                {
                    throw new Exception(downResult.Message);
                }
                // The backup is deleted only after the commit, so the old files remain until the
                // new state is committed.
                unitWork.Commit();
                if (localTaskData != null && Directory.Exists(bakTaskDataDirectory))
                {
                    Directory.Delete(bakTaskDataDirectory, true);
                }
                return AppServiceResult.Successed();
            }
            catch (Exception ex)
            {
                // The full exception is written to the console before the rollback.
                Console.WriteLine(ex.ToString());
                unitWork.Rollback();
                if (localTaskData != null && Directory.Exists(bakTaskDataDirectory))
                {
                    if (Directory.Exists(localTaskData.DataDirectory))
                    {
                        // Any partly written directory at the original path is removed first,
                        // because Directory.Move throws when its destination already exists.
                        Directory.Delete(localTaskData.DataDirectory, true);
                    }
                    Directory.Move(bakTaskDataDirectory, localTaskData.DataDirectory);
                }
                // Only the exception message reaches the caller.
                return AppServiceResult.Failed(ex.Message);
            }
        }
    }
}
