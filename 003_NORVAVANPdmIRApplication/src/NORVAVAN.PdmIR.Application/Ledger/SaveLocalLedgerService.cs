/*
 * Saves a ledger given as a DTO. The assembler converts it to a domain ledger, a new
 * SaveLedgerService performs the save, and the success flag or message is carried over into an
 * application result.
 */
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using NORVAVAN.PdmIR.Application.Ledger.Assembler;
using NORVAVAN.PdmIR.Domain.Ledger.Service;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Helper;

namespace NORVAVAN.PdmIR.Application.Ledger
{
    /// <summary>
    /// 保存本地台账服务。
    /// </summary>
    public class SaveLocalLedgerService
    {
        /// <summary>
        /// 保存台账
        /// </summary>
        /// <param name="ledgerDTO">台账DTO</param>
        public AppServiceResult Save(LedgerDTO ledgerDTO)
        {
            //向台账仓储提交保存请求
            Domain.Ledger.Entity.Ledger ledger = LedgerAssembler.ToLedger(ledgerDTO);
            // A fresh domain service is created on each call, so no state is kept between saves.
            var result = new SaveLedgerService().Save(ledger);            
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
