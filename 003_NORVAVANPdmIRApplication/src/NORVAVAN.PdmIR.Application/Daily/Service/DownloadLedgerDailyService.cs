/*
 * Brings a cloud ledger and its inspect data down to local storage. The synchronous Download
 * fetches the cloud ledger and stores it through the domain download service inside a unit of
 * work. It then queries the ledger's inspect data and downloads it. The second overload hands the
 * inspect-data download to a background task together with a listener.
 */
namespace NORVAVAN.PdmIR.Application.Daily.Service
{
    using System;
    using System.Threading.Tasks;

    using PelriBex.Navitir.Types;
    using NORVAVAN.PdmIR.Application.Daily.Assembler;
    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Daily.Entity;
    using NORVAVAN.PdmIR.Domain.Daily.Repository;
    using NORVAVAN.PdmIR.Domain.Daily.Service;
    using NORVAVAN.PdmIR.Domain.Helper;
    using NORVAVAN.PdmIR.Domain.Ledger.Entity;
    using NORVAVAN.PdmIR.Domain.Ledger.Repository;
    using NORVAVAN.PdmIR.Domain.Ledger.Service;
    using NORVAVAN.PdmIR.Application.Task.DTO;

    public class DownloadLedgerDailyService
    {
        private readonly ICloudLedgerRepository cloudLedgerRepository = IoCHelper.GetInstance<ICloudLedgerRepository>();
        private readonly DownloadLedgerDomainService domainDowloadLederService = new DownloadLedgerDomainService();
        private IUnitOfWork unitWork = IoCHelper.GetInstance<IUnitOfWork>();

        public AppServiceResult Download(LedgerID cloudLedgerID)
        {
            var cloudLedgerResult = cloudLedgerRepository.GetLedger(cloudLedgerID);
            if (!cloudLedgerResult.IsSuccess)
            {
                return AppServiceResult.Failed(cloudLedgerResult.Message);
            }
            // Only the ledger download runs inside the unit of work. It is committed before the
            // inspect-data step, so the ledger stays saved even if the query below fails.
            unitWork.Begin();
            var downResult = domainDowloadLederService.Download(cloudLedgerResult.Data);
            if (!downResult.IsSuccess)
            {
                unitWork.Rollback();
                return AppServiceResult.Failed(downResult.Message);
            }
            unitWork.Commit();
            //下载台账巡检数据
            var ledgerData = downResult.Data;
            var queryResult = new QueryDownloadInspectDataDomainService().Query(cloudLedgerID);
            if (queryResult.IsSuccess)
            {
                new DownloadInspectDataDomainService().Download(ledgerData, queryResult.Data);
                return AppServiceResult.Successed();
            }
            else
            {
                return AppServiceResult.Failed(queryResult.Message);
            }
        }

        public async Task Download(LedgerID ledgerID, ISynDailyListener synDailyListener) {
            // Task.Run moves the domain download onto a thread-pool thread, so callers can await
            // it without blocking. Exceptions from the domain service surface when the returned
            // task is awaited.
            await Task.Run(() => {
                new DownloadInspectDataDomainService().Download(ledgerID, synDailyListener);
                return;
            });
        }
    }
}
