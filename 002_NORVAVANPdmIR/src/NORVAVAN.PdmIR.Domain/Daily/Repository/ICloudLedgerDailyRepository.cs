using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Daily.ValObject;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Domain.Daily.Repository {
    /// <summary>
    /// 云端日常巡检数据仓储接口
    /// </summary>
    public interface ICloudLedgerDailyRepository {
        /// <summary>
        /// 查询台账列表
        /// </summary>
        /// <returns></returns>
        Result<List<LedgerDailyView>> QueryList();

        /// <summary>
        /// 查询台账视图
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <returns></returns>
        Result<LedgerDailyView> GetLedgerDailyView(LedgerID ledgerID);

        /// <summary>
        /// 查询巡检点
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="pointID"></param>
        /// <returns></returns>
        Result<PointDailyData> GetPointDailyData(LedgerID ledgerID, PointID pointID);

        /// <summary>
        /// 巡检点
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="localLedger"></param>
        /// <param name="pointID"></param>
        /// <returns></returns>
        Result<PointDailyData> GetPointDailyData(LedgerID ledgerID, Ledger.Entity.Ledger localLedger, PointID pointID);

        /// <summary>
        /// 查询日常
        /// </summary>
        /// <param name="dailyInspectData"></param>
        /// <returns></returns>
        Result<DailyInspectData> GetDailyInspectData(DailyInspectData dailyInspectData);

        /// <summary>
        /// 下载日常数据
        /// </summary>
        /// <param name="dailyInspectDatas"></param>
        /// <returns></returns>
        Result DownloadInspectData(List<DailyInspectData> dailyInspectDatas);

        /// <summary>
        /// 查询需要上传日常
        /// </summary>
        /// <param name="dailyInspectDatas"></param>
        /// <returns></returns>
        Result<List<DailyInspectData>> CheckUploadInspectData(List<DailyInspectData> dailyInspectDatas);

        /// <summary>
        /// 上传日常
        /// </summary>
        /// <param name="dailyInspectDatas"></param>
        /// <param name="ledgerDailyData"></param>
        /// <returns></returns>
        Result UploadInspectData(List<DailyInspectData> dailyInspectDatas, LedgerDailyData ledgerDailyData);

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="ledgerDailyView"></param>
        /// <returns></returns>
        Result Delete(LedgerDailyView ledgerDailyView);

        /// <summary>
        /// 同步
        /// </summary>
        /// <param name="cloudLedger"></param>
        /// <param name="localLedger"></param>
        /// <param name="dailyInspectDatas"></param>
        /// <param name="synDailyListener"></param>
        Result Download(Ledger.Entity.Ledger cloudLedger, Ledger.Entity.Ledger localLedger, List<DailyInspectData> dailyInspectDatas, ISynDailyListener synDailyListener);

        /// <summary>
        /// 上传巡检数据
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="dailyInspectDatas"></param>
        /// <param name="synDailyListener"></param>
        void UploadInspectData(LedgerID ledgerID, List<DailyInspectData> dailyInspectDatas, ISynDailyListener synDailyListener);
    }
}
