/*
 * Declares the cloud counterpart of the ledger store: list, fetch and delete cloud ledgers, find
 * points that need syncing, read one point's template, and move templates up to or down from the
 * cloud. UploadTemplate and DownloadTemplate each come in a plain overload returning Result and a
 * second one taking an ISynLedgerListener. The listener form of UploadTemplate returns void. The
 * Ledger alias keeps the short name bound to the entity class.
 */
using System.Collections.Generic;

using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Domain.Ledger.Repository
{
    using Ledger = NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger;

    /// <summary>
    /// 台账模块云操作
    /// </summary>
    public interface ICloudLedgerRepository
    {
        /// <summary>
        /// 查询云台账列表
        /// </summary>
        Result<List<Ledger>> QueryList();

        /// <summary>
        /// 获取云端台账
        /// </summary>
        Result<Ledger> GetLedger(LedgerID ledgerID);

        /// <summary>
        /// 删除电台账
        /// </summary>
        Result Delete(Ledger ledger);

        /// <summary>
        /// 获取需要同步的点的集合
        /// </summary>
        Result<List<InspectionPoint>> GetNeedSynInspectPoints(Ledger ledger);

        /// <summary>
        /// 把模板上传到云端
        /// </summary>
        Result UploadTemplate(Ledger ledger, List<InspectionPoint> inspectionPointList);

        /// <summary>
        /// 把模板上传到云端
        /// </summary>
        void UploadTemplate(Ledger ledger, List<InspectionPoint> inspectionPointList, ISynLedgerListener synLedgerListener);

        /// <summary>
        /// 获取一个巡检点的模板
        /// </summary>
        Result<PointTemplate> GetPointTemplate(Ledger ledger, InspectionPoint inspectionPoint);

        /// <summary>
        /// 下载云端台账
        /// </summary>
        Result DownloadTemplate(Ledger ledger, List<InspectionPoint> inspectionPointList);

        /// <summary>
        /// Takes the cloud ledger and a separate saveLedger instead of one ledger, the same source
        /// and target pair as the device SynTemplateToLocal. It reports through an
        /// ISynLedgerListener and still returns a Result.
        /// </summary>
        Result DownloadTemplate(Ledger cloudLedger, Ledger saveLedger, List<InspectionPoint> inspectionPointList, ISynLedgerListener synLedgerListener);

    }
}
