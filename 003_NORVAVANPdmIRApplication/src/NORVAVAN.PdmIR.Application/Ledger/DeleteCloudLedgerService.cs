/*
 * Deletes a ledger from the cloud repository in two steps: it loads the ledger by ID and then
 * deletes the loaded entity. A failure at either step returns that step's repository message, and
 * no delete is attempted when the lookup fails.
 */
using NORVAVAN.PdmIR.Domain;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;

namespace NORVAVAN.PdmIR.Application.Ledger
{
    /// <summary>
    /// 删除云端台账
    /// </summary>
    public class DeleteCloudLedgerService
    {
        private readonly ICloudLedgerRepository ledgerCloudRepository;

        public DeleteCloudLedgerService()
        {
            this.ledgerCloudRepository = IoCHelper.GetInstance<ICloudLedgerRepository>();
        }

        public AppServiceResult Delete(LedgerID ledgerID)
        {
            var result = ledgerCloudRepository.GetLedger(ledgerID);
            if (result.IsSuccess)
            {
                var deleteResult = ledgerCloudRepository.Delete(result.Data);
                if (!deleteResult.IsSuccess)
                {
                    return AppServiceResult.Failed(deleteResult.Message);
                }

                return AppServiceResult.Successed();
            }
            else
            {
                return AppServiceResult.Failed(result.Message); 
            }
        }
    }
}
