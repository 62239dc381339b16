/*
 * Holds a named tree root whose Items are LedgerTreeItemVO nodes, and searches that tree
 * depth-first in preorder, matching on both Name and Type. FindLedgerTreeItem returns the first
 * matching node. FindLedgerTreeItem2 returns the parent of the first match instead. Each public
 * method scans the top-level Items itself and passes each non-matching item's children to its
 * private recursive helper. When names repeat, the earliest match in list order wins.
 */
using PelriBex.Navitir.Types;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.VO.Main
{
    public class LedgerTreeVO
    {
        public string UUID { get; set; }

        public string Name { get; set; }

        public List<LedgerTreeItemVO> Items { get; set; }

        public LedgerTreeVO(string uuid, string name)
        {
            UUID = uuid;
            Name = name;
            // Items starts empty, so searching a new tree returns null.
            Items = new List<LedgerTreeItemVO>();
        }

        public LedgerTreeItemVO FindLedgerTreeItem(string name, LedgerTreeItemType type)
        {
            foreach(LedgerTreeItemVO item in this.Items)
            {
                // Name.Equals is a case-sensitive ordinal comparison, and every visited node must
                // have a non-null Name.
                if (item.Name.Equals(name) && item.Type == type)
                {
                    return item;
                }
                else
                {
                   // At this level the helper iterates item.Items directly, so top-level items
                   // need a non-null Items list.
                   LedgerTreeItemVO findItem = FindTreeItem(name, type, item.Items);
                    if(findItem != null)
                    {
                        return findItem;
                    }
                }
            }

            return null;
        }

        private LedgerTreeItemVO FindTreeItem(string name, LedgerTreeItemType type, List<LedgerTreeItemVO> items)
        {
            foreach(LedgerTreeItemVO item in items)
            {
                if(item.Name.Equals(name) && item.Type == type)
                {
                    return item;
                }
                else
                {
                    // Deeper nodes whose Items is null or empty are treated as leaves and skipped.
                    if(item.Items != null && item.Items.Count > 0)
                    {
                        LedgerTreeItemVO findItem = FindTreeItem(name, type, item.Items);
                        if (findItem != null) return findItem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 查找父子
        /// </summary>
        public LedgerTreeItemVO FindLedgerTreeItem2(string name, LedgerTreeItemType type)
        {
            // A Bay search returns null at once without scanning the tree.
            if (type == LedgerTreeItemType.Bay) return null;
            foreach (LedgerTreeItemVO item in this.Items)
            {
                if (item.Name.Equals(name) && item.Type == type)
                {
                    // A top-level match has no parent node above it, so the match itself is
                    // returned.
                    return item;
                }
                else
                {
                    LedgerTreeItemVO findItem = FindTreeItem2(name, type, item.Items,item);
                    if (findItem != null)
                    {
                        return findItem;
                    }
                }
            }

            return null;
        }

        private LedgerTreeItemVO FindTreeItem2(string name, LedgerTreeItemType type, List<LedgerTreeItemVO> items,LedgerTreeItemVO parentItem)
        {
            foreach (LedgerTreeItemVO item in items)
            {
                if (item.Name.Equals(name) && item.Type == type)
                {
                    // Returns the node whose Items list holds the match. For example, if top-level
                    // X contains Y, searching for Y's name and type returns X.
                    return parentItem;
                }
                else
                {
                    if (item.Items != null && item.Items.Count > 0)
                    {
                        // Passing item as the new parent keeps the returned node the direct parent
                        // of the match at any depth.
                        LedgerTreeItemVO findItem = FindTreeItem2(name, type, item.Items,item);
                        if (findItem != null) return findItem;
                    }
                }
            }
            return null;
        }
    }
}
