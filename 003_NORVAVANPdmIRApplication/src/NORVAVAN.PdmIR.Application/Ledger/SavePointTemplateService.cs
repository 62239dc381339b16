/*
 * Saves a point template onto one or several inspection points of a ledger inside a unit of work.
 * Each overload converts the ledger DTO and the request's targets to domain objects and begins the
 * unit of work. It then calls the ledger's SavePointTemplate for each point. It commits only when
 * every save succeeds and rolls back on the first failure. Saved points come back as DTOs by
 * converting the whole ledger again and finding each point by ID.
 */
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application.Ledger.Assembler;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Helper;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Application.Ledger
{
    /// <summary>
    /// 保存点位模板服务
    /// </summary>
    public class SavePointTemplateService
    {
        /// <summary>
        /// The unit of work is fetched once per service instance and shared by both overloads, so
        /// each call pairs its Begin with exactly one Commit or Rollback.
        /// </summary>
        private readonly IUnitOfWork unitOfWork = IoCHelper.GetInstance<IUnitOfWork>();
        public AppServiceResult<InspectionPointDTO> Save(LedgerDTO ledgerDTO, PointID pointID, SavePointTemplateRequest request)
        {
            var ledger = LedgerAssembler.ToLedger(ledgerDTO);
            List<Domain.Ledger.Entity.InspectionTarget> targetList = LedgerAssembler.ToTargetList(request.InspectionTargetList);
            unitOfWork.Begin();
            PointTemplateParams param = new PointTemplateParams()
            {
                DCFilePath = request.DCFilePath,
                IRFilePath = request.IRFilePath,
                IRSize = request.IRSize,
                InspectionTargetList = targetList,
                TemplateState = request.TemplateState
            };
            var result = ledger.SavePointTemplate(pointID, param);
            if (result.IsSuccess)
            {
                unitOfWork.Commit();
                // The point is read from a fresh conversion of the updated ledger, so it reflects
                // the template just saved. Find gives null if no point has that ID.
                var point = LedgerAssembler.ToLedgerDTO(ledger).InspectionPointList.Find(p => p.ID == pointID.ID);
                return AppServiceResult<InspectionPointDTO>.Successed(point);
            }
            else
            {
                unitOfWork.Rollback();
                return AppServiceResult<InspectionPointDTO>.Failed(result.Message);
            }
        }

        public AppServiceResult<List<InspectionPointDTO>> Save(LedgerDTO ledgerDTO, List<PointID> pointIDList, SavePointTemplateRequest request)
        {
            var ledger = LedgerAssembler.ToLedger(ledgerDTO);
            List<Domain.Ledger.Entity.InspectionTarget> targetList = LedgerAssembler.ToTargetList(request.InspectionTargetList);
            List<InspectionPointDTO>  result = new List<InspectionPointDTO>();
            unitOfWork.Begin();
            foreach (var pointID in pointIDList)
            {
                // Parameters are rebuilt for each point but all share the same target list
                // instance.
                PointTemplateParams param = new PointTemplateParams()
                {
                    DCFilePath = request.DCFilePath,
                    IRFilePath = request.IRFilePath,
                    IRSize = request.IRSize,
                    InspectionTargetList = targetList,
                    TemplateState = request.TemplateState
                };



                var saveResult = ledger.SavePointTemplate(pointID, param);
                if (saveResult.IsSuccess)
                {
                    var point = LedgerAssembler.ToLedgerDTO(ledger).InspectionPointList.Find(p => p.ID == pointID.ID);
                    result.Add(point);
                }
                else
                {
                    // Rolling back on the first failure discards the earlier saves of this call,
                    // and the points already collected are dropped with them.
                    unitOfWork.Rollback();
                    return AppServiceResult<List<InspectionPointDTO>>.Failed(saveResult.Message);
                }
            }
            unitOfWork.Commit();
            return AppServiceResult<List<InspectionPointDTO>>.Successed(result);
        }

    }
}
