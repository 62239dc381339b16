/*
 * Saves one edited inspect record locally. The DTOs are converted to domain objects and the record
 * is stamped with the current time. The save runs inside a unit of work, which commits when Save
 * returns true. Otherwise it rolls back and returns a localized save-error message.
 */
namespace NORVAVAN.PdmIR.Application.Daily.Service
{
    using System;

    using PelriBex.Navitir.Types;
    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Daily.Repository;
    using NORVAVAN.PdmIR.Domain.Ledger.Repository;
    using NORVAVAN.PdmIR.Domain.Ledger.Entity;
    using NORVAVAN.PdmIR.Domain.Helper;
    using NORVAVAN.PdmIR.Application.Ledger.Assembler;
    using NORVAVAN.PdmIR.Application.Ledger.DTO;
    using NORVAVAN.PdmIR.Application.Daily.DTO;
    using NORVAVAN.PdmIR.Application.Daily.Assembler;
    using PelriBex.LanguageUtils;
    using NORVAVAN.PdmIR.Domain.Daily.Entity;

    public class SaveLedgerDailyService
    {
        private readonly ILedgerDailyRepository ledgerDailyRepository = IoCHelper.GetInstance<ILedgerDailyRepository>();
        private readonly IUnitOfWork unitOfWork = IoCHelper.GetInstance<IUnitOfWork>();

       /// <summary>
       /// 更新单个检测项的数据
       /// </summary>
       /// <param name="ledgerDTO"></param>
       /// <param name="inspectDataDTO"></param>
       /// <returns></returns>
        public AppServiceResult UpdateItemData(LedgerDTO ledgerDTO,InspectDataDTO inspectDataDTO)
        {
            DailyInspectData inspectData = LedgerDailyAssembler.ToDailyInspectData(inspectDataDTO);
            Ledger ledger = LedgerAssembler.ToLedger(ledgerDTO);
            // UpdateTicks is milliseconds since 1970-01-01 UTC, so one second past the epoch gives
            // 1000. The cast to long drops any fractional millisecond.
            long nowTicks = (long)(DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            inspectData.UpdateTicks = nowTicks;
            // The unit of work opens only after both conversions, so an exception during
            // conversion leaves no transaction open.
            unitOfWork.Begin();
            if (ledgerDailyRepository.Save(ledger, inspectData))
            {
                unitOfWork.Commit();
                return AppServiceResult.Successed();
            }
            unitOfWork.Rollback();
            return AppServiceResult.Failed(LanguageUtil.GetLanguageStr("ResSaveError"));
        }
    }
}
