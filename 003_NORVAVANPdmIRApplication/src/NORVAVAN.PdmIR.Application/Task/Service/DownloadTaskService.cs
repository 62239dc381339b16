/*
 * Replaces a local task with its cloud version, including the inspection plan (ledger) that the
 * task refers to. The synchronous Download works inside one unit of work: it moves the old data
 * directory aside under a "_bak" suffix, deletes the old record, downloads the ledger and then the
 * task, and commits. On success the backup is deleted. On any exception the unit is rolled back
 * and the backup is renamed into place again. The asynchronous overload hands the work to a
 * separate domain service on a pool task that reports through the listener.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Helper;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Service;
using NORVAVAN.PdmIR.Domain.Task.Service;
using System;
using System.Threading.Tasks;
using System.IO;
using Microsoft.VisualBasic.Devices;

namespace NORVAVAN.PdmIR.Application.Task.Service
{
    public class DownloadTaskService
    {
        /// <summary>
        /// 云端任务仓储
        /// </summary>
        private readonly ICloudTaskRepository cloudTaskRepository = IoCHelper.GetInstance<ICloudTaskRepository>();

        /// <summary>
        /// 任务仓储
        /// </summary>
        private readonly ITaskRepository taskRepository = IoCHelper.GetInstance<ITaskRepository>();

        /// <summary>
        /// 云端点检计划仓储
        /// </summary>
        private readonly ICloudLedgerRepository cloudLedgerRepository = IoCHelper.GetInstance<ICloudLedgerRepository>();

        /// <summary>
        /// 事务管理
        /// </summary>
        private IUnitOfWork unitWork = IoCHelper.GetInstance<IUnitOfWork>();

        /// <summary>
        /// 下载点检计划服务
        /// </summary>
        private readonly DownloadLedgerDomainService domainDowloadLederService = new DownloadLedgerDomainService();

        public AppServiceResult Download(TaskID taskID)
        {
            // This is fetched outside the try block, so an exception here reaches the caller with
            // no rollback or restore.
            var taskResult = this.cloudTaskRepository.GetTask(taskID);

            string localBakDir=null;

            TaskData oldData=null;

            try
            {
                this.unitWork.Begin();

                //备份当地任务
                oldData = this.taskRepository.GetTask(taskID);

                if (oldData != null)
                {
                    // Example: a data directory D:\Data\T1 gives the backup path D:\Data\T1_bak.
                    localBakDir = oldData.DataDirectory + "_bak";

                    var oldDataDir=new FileInfo(localBakDir);

                    if (Directory.Exists(oldData.DataDirectory))
                    {
                        var computerFS = new Computer();

                        // RenameDirectory takes only the new name, not a full path, so
                        // FileInfo.Name supplies the last segment (T1_bak) and the backup stays
                        // next to the original.
                        computerFS.FileSystem.RenameDirectory(oldData.DataDirectory, oldDataDir.Name);
                    }

                    this.taskRepository.Delete(oldData);
                }

                //下载点检计划
                var result = this.cloudLedgerRepository.GetLedger(new LedgerID(taskResult.Data.LedgerID));

                if (!result.IsSuccess)
                {
                    // Failed domain results are turned into exceptions so that the single catch
                    // block handles both rollback and restoring the backup.
                    throw new Exception(result.Message);
                }

                var rslt = domainDowloadLederService.Download(result.Data);

                if (!rslt.IsSuccess)
                {
                    throw new Exception(rslt.Message);
                }

                // The type is fully qualified because this application class has the same name as
                // the domain service.
                var downloadTaskDomainService = new Domain.Task.Service.DownloadTaskService();

                var taskDownloadResult = downloadTaskDomainService.Download(taskResult.Data);

                if (!taskDownloadResult.IsSuccess)
                {
                    throw new Exception(taskDownloadResult.Message);
                }

                this.unitWork.Commit();

                if (oldData != null && Directory.Exists(localBakDir))
                {
                    Directory.Delete(localBakDir, true);
                }

                return AppServiceResult.Successed();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());

                this.unitWork.Rollback();

                // The restore runs only when a backup exists. Any partly downloaded directory at
                // the original path is deleted first so the backup can take back its original
                // name.
                if (oldData != null && Directory.Exists(localBakDir))
                {
                    if (Directory.Exists(oldData.DataDirectory))
                    {
                        Directory.Delete(oldData.DataDirectory, true);
                    }

                    var oldDataDir = new FileInfo(oldData.DataDirectory);

                    var computerFS = new Computer();

                    computerFS.FileSystem.RenameDirectory(localBakDir, oldDataDir.Name);
                }

                return AppServiceResult.Failed(e.Message);
            }
        }

        public async System.Threading.Tasks.Task Download(TaskID taskID, ISynTaskListener synTaskListener)
        {
            TaskFactory factory = new TaskFactory();

            // StartNew runs the domain download on a pool thread, and awaiting it passes any
            // exception from that work to this method's caller.
            await factory.StartNew(() =>
            {
                var downloadTaskDomainService = new DownloadTaskDomainService();

                downloadTaskDomainService.Download(taskID, synTaskListener);
            });

        }

    }
}
