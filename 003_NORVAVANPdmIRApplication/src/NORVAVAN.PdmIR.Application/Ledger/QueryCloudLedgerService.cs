/*
 * Read-only queries against the cloud ledger repository, converting each successful repository
 * Result into an AppServiceResult carrying DTOs built by assemblers. Any failed repository call
 * becomes a Failed result with the repository's message. GetPointTemplate chains three steps (load
 * the ledger, find the point, fetch its template) and stops at the first failure.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Ledger.Assembler;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using PelriBex.LanguageUtils;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Ledger
{
    /// <summary>
    /// 查询云端台账服务
    /// </summary>
    public class QueryCloudLedgerService
    {
        /// <summary>
        /// Resolved once from the IoC container in the constructor and shared by all queries.
        /// </summary>
        private readonly ICloudLedgerRepository cloudLedgerRepository;

        /// <summary>
        /// 查询云端台账服务构造函数
        /// </summary>
        public QueryCloudLedgerService()
        {
            cloudLedgerRepository = IoCHelper.GetInstance<ICloudLedgerRepository>();

        }

        /// <summary>
        /// 根据台账ID获取台账
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <returns>台账</returns>
        public AppServiceResult<LedgerDTO> GetLedger(LedgerID ledgerID)
        {
            // Dereferences ledgerID to rebuild a LedgerID from its ID, so a null argument throws.
            var result = cloudLedgerRepository.GetLedger(new LedgerID(ledgerID.ID));
            if (result.IsSuccess)
            {
                return AppServiceResult<LedgerDTO>.Successed(LedgerAssembler.ToLedgerDTO(result.Data));
            }
            else
            {
                return AppServiceResult<LedgerDTO>.Failed(result.Message);
            }
        }

        /// <summary>
        /// 查询台账信息列表
        /// </summary>
        /// <returns>台账信息列表</returns>
        public AppServiceResult<List<LedgerInfoDTO>> QueryLedgerInfoList()
        {
            //查询服务端的所有台账

             Result<List<Domain.Ledger.Entity.Ledger>> result = cloudLedgerRepository.QueryList();
            // Success converts the whole ledger list with LedgerCloudAssembler into summary info
            // DTOs.
            if (result.IsSuccess)
            {
                //将台账转换成台账信息输出
                return AppServiceResult<List<LedgerInfoDTO>>.Successed(LedgerCloudAssembler.ToLedgerInfoList(result.Data));
            }
            else
            {
                return AppServiceResult<List<LedgerInfoDTO>>.Failed(result.Message);
            }
        }

        /// <summary>
        /// 获取云端的点位模板
        /// </summary>
        /// <param name="pointTemplateRequest"></param>
        /// <returns></returns>
        public AppServiceResult<PointTemplateDTO> GetPointTemplate(Request.PointTemplateRequest pointTemplateRequest)
        {
            //获取台账
            var ledgerResult = cloudLedgerRepository.GetLedger(new LedgerID(pointTemplateRequest.LedgerId));
            // A missing ledger ends the lookup before any point search.
            if (!ledgerResult.IsSuccess)
            {
                return AppServiceResult<PointTemplateDTO>.Failed(ledgerResult.Message);
            }
            var ledger = ledgerResult.Data;
            //获取点位
            var point = ledger.InspectionPointList.Find(p => string.Equals(pointTemplateRequest.PointId, p.ID));
            // string.Equals is an ordinal, case-sensitive match, so "P1" does not find a point
            // with ID "p1".
            if (point == null)
            {
                // The failure text is the localized string for the key ResInspectPointNotExist.
                return AppServiceResult<PointTemplateDTO>.Failed(LanguageUtil.GetLanguageStr("ResInspectPointNotExist"));
            }
            //查询云端的点位模板
            var templateResult = cloudLedgerRepository.GetPointTemplate(ledger, point);
            // The template is fetched with both the ledger and the matched point.
            if (!templateResult.IsSuccess)
            {
                return AppServiceResult<PointTemplateDTO>.Failed(templateResult.Message);
            }
            return AppServiceResult<PointTemplateDTO>.Successed(PointTemplateAssembler.ToPointTemplate(templateResult.Data));
        }
    }
}
