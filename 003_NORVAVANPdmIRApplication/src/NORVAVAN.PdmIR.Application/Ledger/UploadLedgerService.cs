/*
 * Uploads a locally stored ledger by delegating to a new UploadLedgerDomainService. One overload
 * loads the ledger from the repository and turns the domain Result into an application result. The
 * listener overload passes only the ID and leaves the outcome to the listener.
 */
using NORVAVAN.PdmIR.Domain.Ledger.Service;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Application.Ledger
{
    /// <summary>
    /// 上传台账服务
    /// </summary>
    public class UploadLedgerService
    {
        private ILedgerRepository ledgerRepository;

        /// <summary>
        /// 上传台账构造函数
        /// </summary>
        public UploadLedgerService()
        {
            ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        }

        /// <summary>
        /// 根据台账ID上传台账
        /// </summary>
        /// <param name="ledgerId">台账ID</param>
        public AppServiceResult Upload(LedgerID ledgerId)
        {
            //获取台账对象
            Domain.Ledger.Entity.Ledger ledger = ledgerRepository.GetLedger(ledgerId);
            Result result = new UploadLedgerDomainService().Upload(ledger);
            // Success maps to a plain success result. Otherwise the domain message is carried into
            // the failure.
            if (result.IsSuccess)
            {
                return AppServiceResult.Successed();
            }
            else
            {
                return AppServiceResult.Failed(result.Message);
            }
        }

        /// <summary>
        /// 上传台账
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <param name="synLedgerListener">上传监听器</param>
        public void Upload(LedgerID ledgerID, ISynLedgerListener synLedgerListener)
        {
            // Only the ID is passed here, and the ledger is not loaded in this method.
            new UploadLedgerDomainService().Upload(ledgerID,synLedgerListener);
        }
    }
}
