/*
 * Reads locally stored ledgers and their daily inspection data and shapes them into view DTOs.
 * Each method loads the ledger first and passes it to the daily repository, in some overloads with
 * a QueryTime window. It then hands the ledger and the daily data to an assembler. Unlike the
 * cloud service, results come back bare: there is no success flag, and a missing point template
 * yields null.
 */
namespace NORVAVAN.PdmIR.Application.Daily.Service
{
    using System;
    using System.Collections.Generic;
    using PelriBex.Navitir.Types;
    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Daily.Entity;
    using NORVAVAN.PdmIR.Domain.Daily.Repository;
    using NORVAVAN.PdmIR.Domain.Ledger.Entity;
    using NORVAVAN.PdmIR.Domain.Ledger.Repository;
    using NORVAVAN.PdmIR.Application.Daily.DTO;
    using NORVAVAN.PdmIR.Application.Ledger.Assembler;
    using NORVAVAN.PdmIR.Application.Ledger.DTO;
    using NORVAVAN.PdmIR.Application.Daily.Assembler;

    /// <summary>
    /// 查询本地台账巡检数据
    /// </summary>
    public class QueryLocalLedgerDailyService
    {

        private readonly ILedgerRepository ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        private readonly ILedgerDailyRepository ledgerDailyRepository = IoCHelper.GetInstance<ILedgerDailyRepository>();

        /// <summary>
        /// 取台账列表
        /// </summary>
        /// <returns></returns>
        public List<LedgerDailyViewDTO> QueryList()
        {
            var ledgerList = ledgerRepository.QueryList();
            List<LedgerDailyViewDTO> viewDTOList = new List<LedgerDailyViewDTO>();
            // There is one daily-data lookup per local ledger, so the returned list has exactly
            // one view per ledger, in the order QueryList returned them.
            ledgerList.ForEach(
                (ledger) =>
                {
                    LedgerDailyData ledgerDailyData = ledgerDailyRepository.GetLedgerDailyData(ledger);
                    viewDTOList.Add(LedgerDailyAssembler.ToLedgerDailyViewDTO(ledger, ledgerDailyData));
                });
            return viewDTOList;
        }
        /// <summary>
        /// 获取台账巡检日常视图
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <returns></returns>
        public LedgerDailyViewDTO GetLedgerDailyView(LedgerID ledgerID) {
            // A window from DateTime.MinValue to DateTime.MaxValue covers every possible
            // timestamp, so this overload applies no time filter.
            return GetLedgerDailyView(ledgerID, new QueryTime(DateTime.MinValue,DateTime.MaxValue));
        }

        /// <summary>
        /// 获取台账巡检日常视图（根据查询时段获取点和巡检子项巡检数据）
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="queryTime">查询时间,若开始与结果时间为DateTime.MinValue则忽略对查询时间的过滤</param>
        /// <returns></returns>
        public LedgerDailyViewDTO GetLedgerDailyView(LedgerID ledgerID, QueryTime queryTime) {
            Ledger ledger = ledgerRepository.GetLedger(ledgerID);
            // The queryTime window limits which point and item data the daily repository returns.
            // The ledger itself is loaded unfiltered.
            LedgerDailyData ledgerDailyData = ledgerDailyRepository.GetLedgerDailyData(ledger, queryTime);
            return LedgerDailyAssembler.ToLedgerDailyViewDTO(ledger, ledgerDailyData);    
        }
       /// <summary>
       /// 获取点巡检数据视图
       /// </summary>
       /// <param name="ledgerID"></param>
       /// <param name="pointID"></param>
       /// <returns></returns>
        public PointInspectDataViewDTO GetPointInspectData(LedgerID ledgerID, PointID pointID) {
            //取台账日常巡检数据
            Ledger ledger = ledgerRepository.GetLedger(ledgerID);
            // All of the ledger's daily data is loaded, then the point's entry is picked out by
            // exact ID string. If no entry matches, the null from Find is passed to the assembler
            // as it is.
            LedgerDailyData ledgerDailyData = ledgerDailyRepository.GetLedgerDailyData(ledger);
            //取点巡检数据
            PointDailyData pointDailyData = ledgerDailyData.PointDailyDataList.Find(a => string.Equals(a.PointID, pointID.ID));
            // The template comes from the ledger already in memory, not from a repository. Without
            // a template the method returns null instead of a view.
            PointTemplate pointTemplate =  ledger.GetPointTemplate(pointID);
            if (pointTemplate != null)
            {
                return PointInspectDataViewAssembler.ToPointInspectDataViewDTO(pointTemplate, pointDailyData);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取点巡检数据视图
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="pointID"></param>
        /// <param name="queryTime">查询时间,若开始与结果时间为DateTime.MinValue则忽略对查询时间的过滤</param>
        /// <returns></returns>
        public PointInspectDataViewDTO GetPointInspectData(LedgerID ledgerID, PointID pointID,QueryTime queryTime)
        {
            // These are the same steps as in the overload above, except that the daily data is
            // restricted to queryTime before the point's entry is picked out.
            Ledger ledger = ledgerRepository.GetLedger(ledgerID);
            LedgerDailyData ledgerDailyData = ledgerDailyRepository.GetLedgerDailyData(ledger,queryTime);
            PointDailyData pointDailyData = ledgerDailyData.PointDailyDataList.Find(a => string.Equals(a.PointID, pointID.ID));
            PointTemplate pointTemplate = ledger.GetPointTemplate(pointID);
            if (pointTemplate != null)
            {
                return PointInspectDataViewAssembler.ToPointInspectDataViewDTO(pointTemplate, pointDailyData);
            }
            else
            {
                return null;
            }
        }
    }
}
