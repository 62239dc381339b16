/*
 * Removes a ledger's daily data from the cloud repository in two steps. It first reads the
 * ledger's daily view, then passes that view to Delete. A failure in either step returns that
 * step's message as a failed result, and a failed read means Delete is never called.
 */
namespace NORVAVAN.PdmIR.Application.Daily.Service
{
    using PelriBex.Navitir.Types;
    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Daily.Entity;
    using NORVAVAN.PdmIR.Domain.Daily.Repository;
    using NORVAVAN.PdmIR.Domain.Ledger.Repository;
    using NORVAVAN.PdmIR.Domain.Ledger.Entity;
    using NORVAVAN.PdmIR.Domain.Daily.ValObject;

    public class DeleteCloudLedgerDailyService
    {
        private readonly ICloudLedgerDailyRepository cloudLedgerDailyRepository = IoCHelper.GetInstance<ICloudLedgerDailyRepository>();

        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public AppServiceResult Delete(LedgerID ledgerID)
        {
            //取出云端台账巡检数据
            Result<LedgerDailyView> getResult = cloudLedgerDailyRepository.GetLedgerDailyView(ledgerID);
            if (!getResult.IsSuccess)
            {
                return AppServiceResult.Failed(getResult.Message);
            }
            // Delete takes the loaded view object, not the ledger ID alone.
            Result deleteResult = cloudLedgerDailyRepository.Delete(getResult.Data);
            if (!deleteResult.IsSuccess)
            {
                return AppServiceResult.Failed(deleteResult.Message);
            }
            return AppServiceResult.Successed();
        }
    }
}
