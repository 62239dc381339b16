/*
 * Finds which stored ledger an imported ledger corresponds to, first by ID or relation ID and then
 * by name, and fails when an ID match would clash with a name another stored ledger already uses.
 */
using System;
using System.Collections.Generic;
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;

namespace NORVAVAN.PdmIR.Domain.Ledger.Service
{
	/// <summary>
	/// 导入台账重复检查
	/// </summary>
	public class ImportLedgerChecker
	{
		private readonly ILedgerRepository ledgerRepository;

		public ImportLedgerChecker()
		{
			ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
		}

		public Result<Entity.Ledger> Check(Entity.Ledger ledger)
		{
			List<Entity.Ledger> ledgerList = ledgerRepository.QueryList();
			Entity.Ledger matchLedger;
			// A stored ledger also matches when its RelationIDList holds the imported ID.
			matchLedger = ledgerList.Find(a => string.Equals(a.ID, ledger.ID) || (a.RelationIDList != null && a.RelationIDList.Contains(ledger.ID)));
			if (matchLedger != null)
			{
				if (string.Equals(matchLedger.Name, ledger.Name))
				{
					return new Result<Entity.Ledger>(true) { Data = matchLedger };
				}
				// The names differ, so any stored ledger holding the imported name is a different
				// ledger and leads to the localized failure message, with {0} replaced by that
				// name.
				bool rep = ledgerList.Exists(a => string.Equals(a.Name, ledger.Name));
				if (rep)
				{
					return new Result<Entity.Ledger>(false) { Message = LanguageUtil.GetLanguageStr("ResLedgerNameNeedDelete").Replace("{0}", ledger.Name) };
				}

				return new Result<Entity.Ledger>(true) { Data = matchLedger };
			}
			// With no ID match, Data is the first ledger with the same name, or null when there is
			// none; the result succeeds either way.
			matchLedger = ledgerList.Find(a => string.Equals(a.Name, ledger.Name));

			return new Result<Entity.Ledger>(true) { Data = matchLedger };
		}
	}
}
