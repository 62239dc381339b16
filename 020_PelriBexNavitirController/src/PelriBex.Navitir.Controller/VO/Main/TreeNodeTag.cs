/*
 * Tags a tree node with its type, the ledger tree and item behind it, and parent and own node
 * strings, and converts between TreeNodeType and LedgerTreeItemType in both directions.
 */
using PelriBex.Navitir.Types;

namespace PelriBex.Navitir.Controller.VO.Main
{
    public class TreeNodeTag
    {
        public TreeNodeType Type { get; set; }
        public LedgerTreeVO LedgerTreeVO { get; set; }
        public LedgerTreeItemVO LedgerTreeItemVO { get; set; }
        public string ParentTreeNode { get; set; }
        public string TreeNode { get; set; }

        /// <summary>
        /// Bay maps to Bay; Device and any other item type map to Device.
        /// </summary>
        public static TreeNodeType GetTreeNodeType(LedgerTreeItemType type)
        {
            switch(type)
            {
                case LedgerTreeItemType.Bay:
                    return TreeNodeType.Bay;
                case LedgerTreeItemType.Device:
                    return TreeNodeType.Device;
                default:
                    return TreeNodeType.Device;
            }
        }

        /// <summary>
        /// Inverse of GetTreeNodeType: Bay gives Bay, and every other node type, not just Device,
        /// gives Device.
        /// </summary>
        public LedgerTreeItemType GetLedgerTreeItemType()
        {
            switch(Type)
            {
                case TreeNodeType.Bay:
                    return LedgerTreeItemType.Bay;
                case TreeNodeType.Device:
                    return LedgerTreeItemType.Device;
                default:
                    return LedgerTreeItemType.Device;
            }
        }
    }
}
