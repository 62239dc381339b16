/*
 * Deletes a local ledger together with its tasks and its daily history data, first from storage
 * inside one unit of work and then from disk. The ledger, its tasks and its daily data are looked
 * up before the transaction starts. The ledger, each task and the daily data are then deleted, and
 * only after Commit are their data directories removed recursively. A failed ledger or task
 * deletion rolls back and returns a localized failure, and so does any exception inside the try
 * block.
 */
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Helper;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using System;
using System.IO;
using PelriBex.Navitir.Types;

using NORVAVAN.PdmIR.Application.Ledger.Request;
using NORVAVAN.PdmIR.Domain.Daily.Repository;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using PelriBex.LanguageUtils;

namespace NORVAVAN.PdmIR.Application.Ledger
{
    /// <summary>
    /// 删除本地台账
    /// </summary>
    public class DeleteLocalLedgerService
    {
        private readonly IUnitOfWork unitOfWork = IoCHelper.GetInstance<IUnitOfWork>();
        private readonly ILedgerRepository ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        private readonly ITaskRepository taskRepository = IoCHelper.GetInstance<ITaskRepository>();
        private readonly ILedgerDailyRepository ledgerDailyRepository= IoCHelper.GetInstance<ILedgerDailyRepository>();

        public AppServiceResult Delete(DeleteLedgerRequest deleteLedgerRequest)
        {
            var ledgerID = new LedgerID(deleteLedgerRequest.LedgerID);

            // These lookups run outside the try block, so an exception they raise is not caught by
            // this method.
            var deleteLedger = ledgerRepository.GetLedger(ledgerID);

            //找出相关任务
            var deleteTasks = taskRepository.QueryList(ledgerID);

            //找出历史任务
            LedgerDailyData ledgerDailyData= ledgerDailyRepository.GetLedgerDailyData(deleteLedger);

            try
            {
                unitOfWork.Begin();

                //删除相应台账
                var ledgerResult = ledgerRepository.Delete(deleteLedger);
                if (!ledgerResult.IsSuccess)
                {
                    unitOfWork.Rollback();
                    return AppServiceResult.Failed(LanguageUtil.GetLanguageStr("ResDeleteFailed"));
                }

                //删除相应台账关联的任务
                if (deleteTasks != null && deleteTasks.Count > 0)
                {
                    // Stops at the first task that fails to delete, substituting that task's
                    // repository message into the {0} placeholder.
                    foreach (var deleteTask in deleteTasks)
                    {
                        var taskResult = taskRepository.Delete(deleteTask);
                        if (!taskResult.IsSuccess)
                        {
                            unitOfWork.Rollback();
                            return AppServiceResult.Failed(LanguageUtil.GetLanguageStr("ResDeleteErrorInfo").Replace("{0}", taskResult.Message));
                        }
                    }
                }

                //删除历史任务信息
                if (ledgerDailyData != null)
                {
                    ledgerDailyRepository.Delete(ledgerDailyData);
                }


                // Directories are removed only after the commit, so a rollback at any earlier step
                // leaves every folder on disk.
                unitOfWork.Commit();

                //删除台账文件
                if (Directory.Exists(deleteLedger.DataDirectory))
                {
                    Directory.Delete(deleteLedger.DataDirectory, true);
                }

                //删除任务文件
                if (deleteTasks != null && deleteTasks.Count > 0)
                {
                    deleteTasks.ForEach(task => {
                        var tempTaskDataDir = task.DataDirectory;
                        // Tasks with no data directory, or whose directory no longer exists, are
                        // skipped.
                        if (!string.IsNullOrEmpty(tempTaskDataDir) && Directory.Exists(tempTaskDataDir))
                        {
                            Directory.Delete(tempTaskDataDir, true);
                        }
                    });
                }

                //删除历史任务文件信息
                if (ledgerDailyData != null&&Directory.Exists(ledgerDailyData.DataDirectory))
                {
                    Directory.Delete(ledgerDailyData.DataDirectory, true);
                }


                return AppServiceResult.Successed();
            }
            catch (Exception e)
            {
                // Any exception, including one raised while removing directories, ends here with
                // its text substituted into the localized message.
                unitOfWork.Rollback();
                return AppServiceResult.Failed(LanguageUtil.GetLanguageStr("ResDeleteErrorInfo").Replace("{0}",e.Message));
            }
        }
    }
}
