/*
 * Builds an inspection statistics DTO for one device ledger. It first loads the ledger from the
 * device repository, then gathers inspection data for the given time window through
 * QueryDeviceLedgerInspectionService. Finally it merges the two with LedgerViewAssembler.
 */
using NORVAVAN.PdmIR.Application.Statistics.Assembler;
using NORVAVAN.PdmIR.Application.Statistics.DTO;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Device.Service;
using NORVAVAN.PdmIR.Domain.Statistics.Entity;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Application.Device.Service
{
    public class QueryDeviceStatisticsService
    {
        private readonly IDeviceLedgerRepository ledgerRepository;

        public QueryDeviceStatisticsService()
        {
            ledgerRepository = IoCHelper.GetInstance<IDeviceLedgerRepository>();
        }

        public AppServiceResult<LedgerInspectionStatisticsDTO> GetLedgerInspectionStatistics(LedgerID ledgerID, QueryTime queryTime, DeviceID deviceID)
        {
            Result<Domain.Ledger.Entity.Ledger> result = ledgerRepository.GetLedger(ledgerID, deviceID);
            // Checks for a null result or null Data rather than IsSuccess, so a non-null ledger is
            // always required before going on. The failure text comes from the language resource
            // by key.
            if (result == null || result.Data == null)
            {
                return AppServiceResult<LedgerInspectionStatisticsDTO>.Failed(LanguageUtil.GetLanguageStr("ResNotFoundTheLedger"));
            }
            Domain.Ledger.Entity.Ledger ledger = result.Data;
            // Creates a new inspection service on each call and passes it the ledger ID, not the
            // ledger already loaded here.
            LedgerInspectionData ledgerInspectionData = new QueryDeviceLedgerInspectionService().GetLedgerData(ledgerID, queryTime, deviceID);

            return AppServiceResult<LedgerInspectionStatisticsDTO>.Successed(LedgerViewAssembler.ToLedgerInspectionStatisticsDTO(ledger, ledgerInspectionData));
        }
    }
}
