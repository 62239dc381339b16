/*
 * One node in a ledger tree, with its children in Items and a link to the owning LedgerTreeVO.
 */
using PelriBex.Navitir.Types;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.VO.Main
{
    public class LedgerTreeItemVO
    {
        public string UUID { get; set; }

        public int ID { get; set; }

        public string Name { get; set; }

        public LedgerTreeItemType Type { get; set; }

        public List<LedgerTreeItemVO> Items { get; set; }

        public LedgerTreeVO LedgerTree { get; set; }

        /// <summary>
        /// Items starts as an empty list, never null from this constructor, so callers can add
        /// children at once.
        /// </summary>
        public LedgerTreeItemVO(string uuid, int id, string name, LedgerTreeItemType type, LedgerTreeVO ledgerTree)
        {
            UUID = uuid;
            ID = id;
            Name = name;
            Type = type;
            Items = new List<LedgerTreeItemVO>();
            LedgerTree = ledgerTree;
        }
    }
}
