using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Daily.Entity;

namespace NORVAVAN.PdmIR.Domain.Daily.Repository {
    /// <summary>
    /// 巡检数据仓储接口
    /// </summary>
    public interface ILedgerDailyRepository {
        /// <summary>
        /// 查询所有台账对应的巡检数据
        /// </summary>
        /// <param name="ledger"></param>
        /// <returns></returns>
        LedgerDailyData GetLedgerDailyData(Ledger.Entity.Ledger ledger);

        /// <summary>
        /// 查询满足查询条件的巡检数据
        /// </summary>
        /// <param name="ledger"></param>
        /// <param name="queryTime"></param>
        /// <returns></returns>
        LedgerDailyData GetLedgerDailyData(Ledger.Entity.Ledger ledger, QueryTime queryTime);

        /// <summary>
        /// 删除巡检数据
        /// </summary>
        /// <param name="ledgerDailyData"></param>
        /// <returns></returns>
        Result Delete(LedgerDailyData ledgerDailyData);

        /// <summary>
        /// 删除巡检数据
        /// </summary>
        /// <param name="dailyInspectData"></param>
        /// <returns></returns>
        Result Delete(DailyInspectData dailyInspectData);

        /// <summary>
        /// 删除巡检数据
        /// </summary>
        /// <param name="dailyInspectData"></param>
        /// <param name="ledgerID"></param>
        /// <returns></returns>
        Result Delete(DailyInspectData dailyInspectData, LedgerID ledgerID);

        /// <summary>
        /// 保存测量目标数据
        /// </summary>
        /// <param name="ledgerDailyData"></param>
        /// <param name="localLedgerDailyData"></param>
        /// <returns></returns>
        Result Save(LedgerDailyData ledgerDailyData, LedgerDailyData localLedgerDailyData);

        /// <summary>
        /// 保存日常数据
        /// </summary>
        /// <param name="ledger"></param>
        /// <param name="dailyInspectData"></param>
        /// <returns></returns>
        bool Save(Ledger.Entity.Ledger ledger, DailyInspectData dailyInspectData);

        /// <summary>
        /// 更新日常数据
        /// </summary>
        /// <param name="dailyInspectData"></param>
        /// <returns></returns>
        Result Update(DailyInspectData dailyInspectData);

        /// <summary>
        /// 保存日常项目
        /// </summary>
        /// <param name="dailyInspectData"></param>
        /// <param name="ledgerID"></param>
        /// <returns></returns>
        Result SaveDailyItem(DailyInspectData dailyInspectData, LedgerID ledgerID);
    }
}
