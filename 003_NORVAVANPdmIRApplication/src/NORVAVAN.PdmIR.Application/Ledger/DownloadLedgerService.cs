/*
 * Downloads a ledger in two ways: synchronously, by fetching it from the cloud repository and
 * running the domain download inside a unit of work that commits on success and rolls back on
 * failure; or on a background task that passes the ledger ID and a listener to the domain service
 * without a unit of work.
 */
using PelriBex.Navitir.Types ;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using System;


using NORVAVAN.PdmIR.Domain.Helper;
using NORVAVAN.PdmIR.Domain.Ledger.Service;

using NORVAVAN.PdmIR.Domain.Ledger.Repository;
 

namespace NORVAVAN.PdmIR.Application.Ledger
{
    /// <summary>
    /// 下载台账
    /// </summary>
    public class DownloadLedgerService
    {

        private readonly ICloudLedgerRepository cloudLedgerRepository;

        /// <summary>
        /// Resolved once per instance and reused by each synchronous call.
        /// </summary>
        private IUnitOfWork unitWork = IoCHelper.GetInstance<IUnitOfWork>();

        public DownloadLedgerService()
        {
            this.cloudLedgerRepository = IoCHelper.GetInstance<ICloudLedgerRepository>();
        }

        public AppServiceResult Download(LedgerID ledgerID)
        {
            var ledgerResult = cloudLedgerRepository.GetLedger(ledgerID);
            if (ledgerResult.IsSuccess)
            {
                // Begun only after a successful fetch, so a failed fetch returns without any
                // transaction.
                unitWork.Begin();
                var result = new DownloadLedgerDomainService().Download(ledgerResult.Data);
                if (result.IsSuccess)
                {
                    unitWork.Commit();
                    return AppServiceResult.Successed();
                }
                else
                {
                    unitWork.Rollback();
                    return AppServiceResult.Failed(result.Message);
                }
            }
            else
            {
                return AppServiceResult.Failed(ledgerResult.Message);
            }
           
        }

        public async System.Threading.Tasks.Task Download(LedgerID ledgerID,ISynLedgerListener synLedgerListener)
        {
            // Any result of the domain call is discarded; awaiting lets the caller resume after it
            // finishes.
            await new System.Threading.Tasks.TaskFactory().StartNew(() => {
                
                new DownloadLedgerDomainService().Download(ledgerID, synLedgerListener);
                
            }
            );
        }
    }
}
