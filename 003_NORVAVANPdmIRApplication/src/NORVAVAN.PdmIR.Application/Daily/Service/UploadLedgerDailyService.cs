/*
 * Pushes a local ledger and its inspection data to the cloud. Upload sends the ledger through the
 * domain ledger upload service first. Only if that succeeds does it upload the ledger's daily
 * data, and the message from either failure becomes a failed result. The listener overload
 * delegates to the inspect-data service and runs on the calling thread.
 */
namespace NORVAVAN.PdmIR.Application.Daily.Service
{
    using PelriBex.Navitir.Types;
    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Daily.Entity;
    using NORVAVAN.PdmIR.Domain.Daily.Repository;
    using NORVAVAN.PdmIR.Domain.Daily.Service;
    using NORVAVAN.PdmIR.Domain.Ledger.Entity;
    using NORVAVAN.PdmIR.Domain.Ledger.Repository;
    using NORVAVAN.PdmIR.Domain.Ledger.Service;

    /// <summary>
    /// 上传本地台账巡检数据
    /// </summary>
    public class UploadLedgerDailyService
    {
        private readonly ILedgerRepository ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        private readonly ILedgerDailyRepository ledgerDailyRepository = IoCHelper.GetInstance<ILedgerDailyRepository>();
        private readonly UploadInspectDataDomainService domainUpLederService = new UploadInspectDataDomainService();


        public AppServiceResult Upload(LedgerID ledgerID)
        {
            Domain.Ledger.Entity.Ledger ledger = ledgerRepository.GetLedger(ledgerID);
            //先同步台账
            var ledgerResult = new UploadLedgerDomainService().Upload(ledger);
            if (!ledgerResult.IsSuccess)
            {
                return AppServiceResult.Failed(ledgerResult.Message);
            }
            //同步巡检文件
            LedgerDailyData ledgerDailyData = ledgerDailyRepository.GetLedgerDailyData(ledger);
            var result = domainUpLederService.Upload(ledgerDailyData);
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
        /// Unlike its download counterpart, this overload is not wrapped in a task. It blocks until
        /// the domain service returns and gives the caller no result to check.
        /// </summary>
        public void Upload(LedgerID ledgerID, ISynDailyListener synDailyListener) {
            new UploadInspectDataDomainService().Upload(ledgerID, synDailyListener);
        }
    }
}
