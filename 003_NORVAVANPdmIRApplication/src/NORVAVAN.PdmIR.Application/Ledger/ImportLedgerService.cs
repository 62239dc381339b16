/*
 * Imports a ledger from the ledger file repository into local storage within a unit of work.
 * Import loads the ledger by the DTO's ID and runs ImportLedgerChecker, treating the checker's
 * data as the local ledger, which may be null. SaveLedger saves a prepared clone, then
 * ImportTemplateService writes templates into the saved ledger's storage directory. Only after
 * commit is the repository cache for the ledger cleared.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.File;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Service;
using NORVAVAN.PdmIR.Application.Ledger.Assembler;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using NORVAVAN.PdmIR.Domain.Helper;

namespace NORVAVAN.PdmIR.Application.Ledger
{
    /// <summary>
    /// 导入台账服务
    /// </summary>
    public class ImportLedgerService
    {
        private ILedgerFileRepository ledgerFileRepository = IoCHelper.GetInstance<ILedgerFileRepository>();

        private readonly IUnitOfWork unitWork = IoCHelper.GetInstance<IUnitOfWork>();

        /// <summary>
        /// 获取导入的台账
        /// </summary>
        private Domain.Ledger.Entity.Ledger GetImportLedger(Domain.Ledger.Entity.Ledger importLedger)
        {
           // Every point of the clone gets an empty DatFilePath and zero UpdateTicks; an empty
           // point list returns the clone as is.
           Domain.Ledger.Entity.Ledger ledger = importLedger.CloneLedger();
                for (int i = 0; i < ledger.InspectionPointList.Count; i++)
                {
                    //清空dat文件信息。
                    ledger.InspectionPointList[i].DatFilePath = "";
                    ledger.InspectionPointList[i].UpdateTicks = 0;
                }
            return ledger;
        }

        /// <summary>
        /// 保存台账
        /// </summary>
        public Result<Domain.Ledger.Entity.Ledger> SaveLedger(Domain.Ledger.Entity.Ledger importLedger, Domain.Ledger.Entity.Ledger localLedger)
        {
            Domain.Ledger.Entity.Ledger ledger = this.GetImportLedger(importLedger);
            Result<Domain.Ledger.Entity.Ledger> result;
            // Null means no local ledger, so the clone is saved as new; otherwise it is merged
            // into localLedger, whose save result is returned.
            if (localLedger == null)
            {
                result = ledger.Save();
            }
            else
            {
                localLedger.Import(ledger);
                result = localLedger.Save();
            }
            return result;
        }

        public AppServiceResult Import(Ledger.DTO.LedgerDTO ledgerDTO)
        {
            var tempLedger = ledgerFileRepository.GetLedger(new LedgerID(ledgerDTO.ID));
            //1.导入台账检查
            Result<Domain.Ledger.Entity.Ledger> checkResult = new ImportLedgerChecker().Check(tempLedger);
            // Checker failures return before the unit of work begins, so no rollback is needed.
            if(!checkResult.IsSuccess)
            {
                return AppServiceResult.Failed(checkResult.Message);
            }
            unitWork.Begin();
            try
            {
            var localLedger = checkResult.Data;
            //2.导入台账处理
            var ledgerResult = SaveLedger(tempLedger, localLedger);
            // A failed save rolls back and returns its message without importing templates.
            if (!ledgerResult.IsSuccess)
            {
                unitWork.Rollback();
                return AppServiceResult.Failed(ledgerResult.Message);
            }
            //3.导入台账模板处理
            new ImportTemplateService().Import(tempLedger, ledgerResult.Data.StorageDirectory);

            // Commits only after both the save and the template import succeed.
            unitWork.Commit();
            }
            catch
            {
                // Rolls back and rethrows the original exception; the cache is left uncleared.
                unitWork.Rollback();
                throw;
            }
            //删除缓存
            ledgerFileRepository.ClearCahce(tempLedger);
            // Reached only after commit and cache clearing.
            return AppServiceResult.Successed();
        }

 
    }
}
