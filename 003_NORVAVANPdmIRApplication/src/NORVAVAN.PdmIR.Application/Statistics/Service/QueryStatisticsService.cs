/*
 * Answers statistics queries for a ledger or for one of its points. Each method loads the ledger
 * from the repository resolved at construction and returns a failed result with a localized
 * message when the ledger is absent. Otherwise it queries the ledger's inspection data over the
 * given time range and hands that data to LedgerViewAssembler.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Statistics.Assembler;
using NORVAVAN.PdmIR.Application.Statistics.DTO;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Statistics.Service;

namespace NORVAVAN.PdmIR.Application.Statistics.Service
{
    public class QueryStatisticsService
    {
        private readonly ILedgerRepository ledgerRepository;

        public QueryStatisticsService()
        {
            ledgerRepository = Domain.IoCHelper.GetInstance<ILedgerRepository>();
        }

        public AppServiceResult<LedgerInspectionStatisticsDTO> GetLedgerInspectionStatistics(LedgerID ledgerID, QueryTime queryTime)
        {
            Domain.Ledger.Entity.Ledger ledger = ledgerRepository.GetLedger(ledgerID);
            if (ledger == null)
            {
                return AppServiceResult<LedgerInspectionStatisticsDTO>.Failed(LanguageUtil.GetLanguageStr("ResNotFoundTheLedger"));
            }
            // The ledger lookup above only guards existence; the data query takes the ledger ID
            // again, on a new inspection service created for each call.
            var ledgerData = new QueryLedgerInspectionService().GetLedgerData(ledgerID, queryTime);
            return AppServiceResult<LedgerInspectionStatisticsDTO>.Successed(LedgerViewAssembler.ToLedgerInspectionStatisticsDTO(ledger, ledgerData));
        }

        public AppServiceResult<PointInspectionDataDTO> GetPointInspectionData(LedgerID ledgerID, PointID pointID, QueryTime queryTime)
        {
            Domain.Ledger.Entity.Ledger ledger = ledgerRepository.GetLedger(ledgerID);
            if (ledger == null)
            {
                return AppServiceResult<PointInspectionDataDTO>.Failed(LanguageUtil.GetLanguageStr("ResNotFoundTheLedger"));
            }

            // The whole ledger's data is queried and then one point is picked by ID. Find returns
            // null when no point matches, and that null is passed on to the assembler rather than
            // reported as a failure.
            var pointData = new QueryLedgerInspectionService().GetLedgerData(ledgerID, queryTime).pointInspectionDatas.Find(p=>p.ID==pointID.ID);
            return AppServiceResult<PointInspectionDataDTO>.Successed(LedgerViewAssembler.ToPointInspectionDataDTO(ledger.GetPointTemplate(pointID),pointData));
        }
    }
}
