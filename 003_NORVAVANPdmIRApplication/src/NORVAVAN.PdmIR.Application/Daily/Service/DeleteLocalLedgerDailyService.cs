/*
 * Deletes locally stored daily inspect data, either all of a ledger's data or a single inspect
 * record. The ledger path loads the ledger and then its daily data, deletes that data inside a
 * unit of work, and only after commit removes the data directory from disk. The single-record path
 * converts the DTO to a domain object and deletes it without a unit of work.
 */
namespace NORVAVAN.PdmIR.Application.Daily.Service
{
    using System;
    using System.IO;
    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Daily.Entity;
    using NORVAVAN.PdmIR.Domain.Daily.Repository;
    using NORVAVAN.PdmIR.Domain.Helper;
    using NORVAVAN.PdmIR.Domain.Ledger.Entity;
    using NORVAVAN.PdmIR.Domain.Ledger.Repository;
    using PelriBex.Navitir.Types;
    using NORVAVAN.PdmIR.Application.Daily.DTO;
    using NORVAVAN.PdmIR.Application.Daily.Assembler;
    

    /// <summary>
    /// 删除本地台账巡检数据
    /// </summary>
    public class DeleteLocalLedgerDailyService
    {
        private readonly ILedgerDailyRepository ledgerDailyRepository = IoCHelper.GetInstance<ILedgerDailyRepository>();
        private readonly ILedgerRepository ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        private readonly IUnitOfWork unitOfWork = IoCHelper.GetInstance<IUnitOfWork>();

        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public AppServiceResult Delete(LedgerID ledgerID){
            // Any exception from loading or deleting rolls back the unit of work and returns the
            // exception message as a failure.
            try{
                unitOfWork.Begin();
                Ledger ledger = ledgerRepository.GetLedger(ledgerID);
                LedgerDailyData ledgerDailyData = ledgerDailyRepository.GetLedgerDailyData(ledger);
                Result deleteResult = ledgerDailyRepository.Delete(ledgerDailyData);
                if (deleteResult.IsSuccess)
                {
                    unitOfWork.Commit();
                    // The directory is removed only after Commit, so a failed or rolled-back
                    // database delete leaves the files in place. The existence check skips a
                    // directory that is already gone.
                    if (Directory.Exists(ledgerDailyData.DataDirectory))
                    {
                        Directory.Delete(ledgerDailyData.DataDirectory,true);
                    }
                }
                else {
                    unitOfWork.Rollback();
                    return AppServiceResult.Failed(deleteResult.Message);
                }

            }catch(Exception e){
                unitOfWork.Rollback();
                return AppServiceResult.Failed(e.Message);
            }
            return AppServiceResult.Successed();
        }

        public AppServiceResult Delete(InspectDataDTO inspectDataDTO)
        {
            // The assembler maps the DTO onto the domain record that the repository's Delete
            // expects.
            var inspectData = LedgerDailyAssembler.ToDailyInspectData(inspectDataDTO);
            var result = ledgerDailyRepository.Delete(inspectData);
            if (result.IsSuccess)
            {
                return AppServiceResult.Successed();
            }
            else
            {
                return AppServiceResult.Failed(result.Message);
            }
        }
    }
}
