/*
 * Reads daily inspection data held in the cloud and turns it into view DTOs. QueryList pairs each
 * cloud daily record with its cloud ledger. GetPointInspectData loads the ledger, the point, the
 * template and the point data in that order, and stops at the first failure. GetInspectData checks
 * that one inspect record can be fetched. Every method returns an AppServiceResult carrying either
 * the data or a failure message.
 */
namespace NORVAVAN.PdmIR.Application.Daily.Service
{
    using System;
    using System.Collections.Generic;

    using PelriBex.Navitir.Types;
    using PelriBex.LanguageUtils;
    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Daily.Entity;
    using NORVAVAN.PdmIR.Domain.Daily.Repository;
    using NORVAVAN.PdmIR.Domain.Ledger.Repository;
    using NORVAVAN.PdmIR.Domain.Ledger.Entity;
    using NORVAVAN.PdmIR.Domain.Daily.ValObject;
    using NORVAVAN.PdmIR.Application.Daily.DTO;
    using NORVAVAN.PdmIR.Application.Ledger.Assembler;
    using NORVAVAN.PdmIR.Domain.Daily.Service;
    using NORVAVAN.PdmIR.Application.Daily.Assembler;

    public class QueryCloudLedgerDailyService
    {
        private readonly ICloudLedgerDailyRepository cloudLedgerDailyRepository = IoCHelper.GetInstance<ICloudLedgerDailyRepository>();
        private readonly ICloudLedgerRepository cloudLedgerRepository = IoCHelper.GetInstance<ICloudLedgerRepository>();

        /// <summary>
        /// 取云端台账列表
        /// </summary>
        /// <returns></returns>
        public AppServiceResult<List<LedgerDailyViewDTO>> QueryList()
        {
            var queryResult = cloudLedgerDailyRepository.QueryList();
            if (queryResult.IsSuccess)
            {
                var dtoList = new List<LedgerDailyViewDTO>();
                // Each daily record's LedgerID is looked up as a cloud ledger. A record whose
                // ledger lookup fails is left out silently, so the list can be shorter than the
                // query result and the call still succeeds.
                queryResult.Data.ForEach(v =>
                {
                    var getResult = cloudLedgerRepository.GetLedger(new LedgerID(v.LedgerID));
                    if (getResult.IsSuccess)
                    {
                        var dto = LedgerDailyAssembler.ToLedgerDailyViewDTO(getResult.Data, v);
                        dtoList.Add(dto);
                    }

                });
                return AppServiceResult<List<LedgerDailyViewDTO>>.Successed(dtoList);
            }
            else
            {
                return AppServiceResult<List<LedgerDailyViewDTO>>.Failed(queryResult.Message);
            }

        }
        /// <summary>
        /// 获取点巡检数据展示视图
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="pointID"></param>
        /// <returns></returns>
        public AppServiceResult<PointInspectDataViewDTO> GetPointInspectData(LedgerID ledgerID, PointID pointID)
        {
            //获取台账数据
            var getLedgerResult = cloudLedgerRepository.GetLedger(ledgerID);
            if (!getLedgerResult.IsSuccess)
            {
                return AppServiceResult<PointInspectDataViewDTO>.Failed(getLedgerResult.Message);
            }
            //获取检测点
            var point = getLedgerResult.Data.InspectionPointList.Find(p => string.Equals(p.ID, pointID.ID));
            if (point == null)
            {
                return AppServiceResult<PointInspectDataViewDTO>.Failed(LanguageUtil.GetLanguageStr("ResInspectPointNotExist"));
            }
            //获取检检点模板
            if (!point.IsTemplateValid)
            {
                // A point flagged as having no valid template fails here, before any repository
                // call for the template.
                return AppServiceResult<PointInspectDataViewDTO>.Failed(LanguageUtil.GetLanguageStr("ResInspectPointTemplateNotExist"));
            }
            var ledger = getLedgerResult.Data;
            // The template is fetched from the cloud for this ledger and point. The assembler
            // below needs both the template and the point's daily data.
            Result<PointTemplate> getPointTemplateResult = cloudLedgerRepository.GetPointTemplate(ledger, point);
            if (!getPointTemplateResult.IsSuccess)
            {
                return AppServiceResult<PointInspectDataViewDTO>.Failed(getPointTemplateResult.Message);
            }
            //取点巡检数据
            var pointTemplate = getPointTemplateResult.Data;
            // Daily data is looked up by the IDs passed in, not by the ledger object loaded above.
            Result<PointDailyData> queryResult = cloudLedgerDailyRepository.GetPointDailyData(ledgerID, pointID);
            if (!queryResult.IsSuccess)
            {
                return AppServiceResult<PointInspectDataViewDTO>.Failed(queryResult.Message);
            }
            // The assembler combines the template with the point's recorded data to build the
            // view.
            var pointInspectDataDTO = PointInspectDataViewAssembler.ToPointInspectDataViewDTO(pointTemplate, queryResult.Data);
            return AppServiceResult<PointInspectDataViewDTO>.Successed(pointInspectDataDTO);
        }

        /// <summary>
        /// 取巡检数据
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="inspectDataDTO"></param>
        /// <returns></returns>
        public AppServiceResult<InspectDataDTO> GetInspectData(LedgerID ledgerID, InspectDataDTO inspectDataDTO)
        {
            // The inspect record is found in two steps. First the point's daily data is loaded by
            // the DTO's PointID, then the record whose ID equals the DTO's ID is picked out.
            var queryResult = cloudLedgerDailyRepository.GetPointDailyData(ledgerID, new PointID(inspectDataDTO.PointID));
            if (queryResult.IsSuccess)
            {
                var inspectData = queryResult.Data.InspectDataList.Find(a => string.Equals(a.ID, inspectDataDTO.ID));
                var getResult = cloudLedgerDailyRepository.GetDailyInspectData(inspectData);
                if (getResult.IsSuccess)
                {
                    // The data the repository fetched is not copied into the result. On success
                    // the caller gets back the same DTO it passed in.
                    return AppServiceResult<InspectDataDTO>.Successed(inspectDataDTO);
                }
                else
                {
                    return AppServiceResult<InspectDataDTO>.Failed(getResult.Message);
                }

            }
            else
            {
                return AppServiceResult<InspectDataDTO>.Failed(queryResult.Message);
            }
        }
    }
}
