/*
 * Keeps ledgers converted from imported files in a static list shared by all callers, so a parsed
 * preview can be read back later by its ID. Add replaces any entry with the same ID. Get and Exist
 * match IDs by ordinal string comparison.
 */
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Collections.Generic;
using System.Web;

namespace PelriBex.Navitir.WebApp.Ledger.Cache
{
    /// <summary>
    /// 文件Cache
    /// 目的：点击导入按钮中，可能会多次修改导入文件，导入多次，如果文件内容同上次一样，那么就不比多次解析ledger文件，缓存最近导入的文件。
    /// </summary>
    public static class ImportFileCache
    {
        static List<LedgerDTO> importLedgerCacheList = new List<LedgerDTO>();

        public static void Add(LedgerDTO ledgerDTO)
        {
            // Removing the earlier entry first keeps at most one entry per ID, so Get returns the
            // most recently added conversion.
            var item = Get(ledgerDTO.ID);
            if (item != null)
            {
                importLedgerCacheList.Remove(item);
            }
            importLedgerCacheList.Add(ledgerDTO);
        }

        public static LedgerDTO Get(string id)
        {
            return importLedgerCacheList.Find(a => string.Equals(a.ID, id));
        }

        public static bool Exist(LedgerDTO ledgerDTO)
        {
            return importLedgerCacheList.Exists(a => string.Equals(a.ID, ledgerDTO.ID)); 
        }
    }
}
