/*
 * Reads locally stored ledgers through the ledger repository and converts them to DTOs with the
 * assemblers. The list queries wrap the repository's full list in a success result. The lookup by
 * ID turns a missing ledger into a failed result with a localized message. The template query goes
 * from ledger to point template. The lookup by point resolves the owning ledger ID first.
 */
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application.Ledger.Assembler;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using System;
using System.Collections.Generic;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Application.Ledger {
    /// <summary>
    /// 查询本地台账服务
    /// </summary>
    public class QueryLocalLedgerService {
        private readonly ILedgerRepository ledgerRepository;

        /// <summary>
        /// 构造QueryLocalLedgerService
        /// </summary>
        public QueryLocalLedgerService() {
            ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        }

        /// <summary>
        /// 查询本地台账
        /// </summary>
        /// <returns>台账列表</returns>
        public AppServiceResult<List<LedgerInfoDTO>> QueryLedgerInfo() {
            //查询本地台账
            return AppServiceResult<List<LedgerInfoDTO>>.Successed(LedgerAssembler.ToLedgerInfoList(ledgerRepository.QueryList()));
        }

        /// <summary>
        /// 查询本地台账
        /// </summary>
        /// <returns>台账列表</returns>
        public AppServiceResult<List<LedgerDTO>> QueryLedger() {
            //查询本地台账
            return AppServiceResult<List<LedgerDTO>>.Successed(LedgerAssembler.ToLedgerList(ledgerRepository.QueryList()));
        }

        /// <summary>
        /// 根据台账ID查询本地台账
        /// </summary>
        /// <param name="ledgerID">台账ID实体类</param>
        /// <returns>指定ID的台账</returns>
        public AppServiceResult<LedgerDTO> GetLedger(LedgerID ledgerID) {
            var ledger = ledgerRepository.GetLedger(ledgerID);
            // A null ledger becomes a failure instead of being passed to the assembler.
            if (ledger == null) {
                return AppServiceResult<LedgerDTO>.Failed(LanguageUtil.GetLanguageStr("ResSiteNoFound"));
            }
            else {
                return AppServiceResult<LedgerDTO>.Successed(LedgerAssembler.ToLedgerDTO(ledger));
            }
        }

        /// <summary>
        /// 获取点位模板
        /// </summary>
        /// <param name="request">点位模板信息</param>
        /// <returns></returns>
        public AppServiceResult<PointTemplateDTO> GetPointTemplate(PointTemplateRequest request) {
            // Chains the ledger lookup, the template lookup by point ID and the conversion in one
            // expression, and reports success whenever the chain completes.
            return AppServiceResult<PointTemplateDTO>.Successed(PointTemplateAssembler.ToPointTemplate(ledgerRepository.GetLedger(new LedgerID(request.LedgerId)).GetPointTemplate(new PointID(request.PointId))));
        }

        /// <summary>
        /// 根据点位获取台账
        /// </summary>
        public LedgerDTO GetLedger(PointID pointID) {
            // Any exception from the two repository calls or the conversion is written to the
            // console and becomes a null return, so callers check for null rather than a result
            // object.
            try {
                // The point's owning ledger ID is resolved first, then that ledger is loaded and
                // converted.
                LedgerID ledgerID = ledgerRepository.GetLedgerID(pointID);
                return LedgerAssembler.ToLedgerDTO(ledgerRepository.GetLedger(ledgerID));
            }
            catch (Exception e) {
                System.Console.WriteLine(e.ToString());
                return null;
            }
        }
    }
}
