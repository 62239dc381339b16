/*
 * Answers whether a local ledger exists, either by name or by ID, using the ledger repository. The
 * name check loads the whole list and compares names exactly with string.Equals. The ID check
 * tests whether the lookup returns null.
 */
using NORVAVAN.PdmIR.Application.Ledger.Request;
using System;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Application.Ledger
{
    /// <summary>
    /// 验证本地台账服务
    /// </summary>
    public class VerifyLocalLedgerService
    {
        private readonly ILedgerRepository ledgerRepository;

        /// <summary>
        /// 验证本地台账服务构造函数
        /// </summary>
        public VerifyLocalLedgerService()
        {
            ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        }

        /// <summary>
        /// 验证台账名称的存在性
        /// </summary>
        /// <param name="ledgerName">台账名称</param>
        /// <returns>true:存在；false：不存在</returns>
        public bool ExistLedger(LedgerName ledgerName)
        {
            //查询本地的台账
            var ledger = this.ledgerRepository.QueryList().Find(a => string.Equals(a.Name, ledgerName.Name));
            // string.Equals is an ordinal, case-sensitive comparison, so "Plant" and "plant" count
            // as different names.
            return ledger == null ? false : true;
        }

        /// <summary>
        /// 验证本地台账ID的存在性
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <returns>true:存在；false：不存在</returns>
        public bool ExistLedger(LedgerID ledgerID)
        {
            //查询本地的台账
            var ledger = ledgerRepository.GetLedger(ledgerID);
            // Any non-null ledger returned for the ID counts as existing.
            return ledger == null ? false : true;
        }
    }
}
