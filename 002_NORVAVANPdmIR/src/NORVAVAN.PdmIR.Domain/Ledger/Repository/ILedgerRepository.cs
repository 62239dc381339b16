/*
 * Declares the local ledger store: list, fetch, save and delete ledgers, plus per-point template
 * work such as loading by path, saving, copying and updating a timestamp. Every read returns a
 * plain value, not a Result, while Save wraps a SaveResult.
 */
using PelriBex.Navitir.Types;
using System.Collections.Generic;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;

namespace NORVAVAN.PdmIR.Domain.Ledger.Repository
{
    using Ledger = NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger;

    /// <summary>
    /// 本地台账模块的操作
    /// </summary>
    public interface ILedgerRepository
    {
        /// <summary>
        /// 查询本地台账列表
        /// </summary>
        List<Ledger> QueryList();

        /// <summary>
        /// 获取本地台账
        /// </summary>
        Ledger GetLedger(LedgerID ledgerID);

        /// <summary>
        /// Loads a point template from a TemplatePath alone, without needing the ledger that owns
        /// it.
        /// </summary>
        PointTemplate GetPointTemplate(TemplatePath pointTemplateInfo);

        /// <summary>
        /// 保存台账
        /// </summary>
        Result<SaveResult> Save(Ledger ledger);

        /// <summary>
        /// 删除台账
        /// </summary>
        Result Delete(Ledger ledger);

        /// <summary>
        /// Removes a point's files within a ledger and reports success as a bool rather than a
        /// Result.
        /// </summary>
        bool DeleteFile(Ledger ledger, InspectionPoint inspectionPoint);

        /// <summary>
        /// Reverse lookup from an inspection point to the ledger that owns it.
        /// </summary>
        LedgerID GetLedgerID(PointID pointID);

        /// <summary>
        /// 保存点模板
        /// </summary>
        bool SavePointTemplate(Ledger ledger, InspectionPoint inspectionPoint, PointTemplateParams pointTemplateParams);

        /// <summary>
        /// 拷贝模板
        /// </summary>
        bool CopyPointTemplate(InspectionPoint sourcePoint, Ledger destLedger);

        /// <summary>
        /// 修改模板修改时间
        /// </summary>
        Result UpadtePointDatTicks(LedgerID ledgerID, InspectionPoint inspectionPoint);
    }
}
