/*
 * Builds and queries the view-model tree shown in the ledger tree view. Ledger tree VOs become
 * TreeNodeModel nodes, and each node gets a fresh GUID NodeID, its parent's NodeID as ParentID, a
 * NoteType taken from its depth, and an icon. ExpandedTree then marks the first root and opens
 * nodes down to a chosen depth. The lookup helpers search by NodeID through at most three levels
 * (root, its children, their children), so they never find deeper nodes. SetSelectedTreeItem works
 * on the WPF TreeView built from these models and expands containers to select a bay or device by
 * name.
 */
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.NaviTiR.ViewModel.Overview.Model;
using PelriBex.LanguageUtils;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PelriBex.NaviTiR.Utils
{
    /// <summary>
    /// 台帐树UI转换类
    /// </summary>
    public static class LedgerTreeViewUtil
    {
        /// <summary>
        /// 展开节点
        /// </summary>
        /// <param name="treeNodeModelList"></param>
        /// <param name="expandedLeave">展开深度 -1 不展开，0 只展开根节点</param>
        public static void ExpandedTree(List<TreeNodeModel> treeNodeModelList, int expandedLeave)
        {
            // An empty list is allowed: no root is marked, and the expansion walk finds nothing to
            // open.
            if (treeNodeModelList.Count > 0)
            {
                treeNodeModelList[0].RootNode = true;//根节点
            }
            // Starts the recursion at its default level of -1, which the first call raises to 0
            // for the root list.
            ExpandedLeave(treeNodeModelList, expandedLeave);
        }
        /// <summary>
        /// 展开节点 递归
        /// </summary>
        /// <param name="treeNodeModelList"></param>
        /// <param name="expandedLeave">展开深度 -1 不展开，0 只展开根节点</param>
        /// <param name="curentLeave">当前层级</param>
        private static void ExpandedLeave(List<TreeNodeModel> treeNodeModelList, int expandedLeave, int curentLeave = -1)
        {
            // A negative depth leaves every node closed, so with -1 nothing is touched.
            if (expandedLeave < 0) return;
            // Level of the nodes in treeNodeModelList: 0 for roots, 1 for their children, and so
            // on.
            curentLeave = curentLeave + 1;
            foreach (var item in treeNodeModelList)
            {
                // Once the level passes the requested depth, the whole list stays closed. Example
                // with depth 1: roots (level 0) and their children (level 1) open, and the call
                // for level 2 returns at once.
                if (curentLeave > expandedLeave) return;
                item.IsOpen = true;
                // Each child list is handled before the next sibling, so the tree opens
                // depth-first.
                ExpandedLeave(item.Items, expandedLeave, curentLeave);
            }
        }

        /// <summary>
        /// 获取UI对象
        /// </summary>
        /// <param name="legerTreeList"></param>
        /// <returns></returns>
        public static List<TreeNodeModel> GetTreeNodeModelList(List<LedgerTreeVO> legerTreeList)
        {
            var treeNodeModelList = new List<TreeNodeModel>();
            foreach (var item in legerTreeList)
            {
                // Every call creates new GUIDs in the 32-hex-digit "N" format, so NodeIDs differ
                // each time the tree is rebuilt and cannot match nodes across rebuilds.
                var nodeId = Guid.NewGuid().ToString("N");
                // Every root gets the same localized name from the ResDeviceStore key, an empty
                // ParentID and an ID of 0. Its children are built from depth 0, which makes them
                // level 1.
                var treeNodeModel = new TreeNodeModel()
                {
                    NodeID = nodeId,
                    ParentID = "",
                    ID = 0,
                    UUID = item.UUID,
                    Name = LanguageUtil.GetLanguageStr("ResDeviceStore"),
                    Type = NoteType.Ledger,
                    Items = GetTreeNodeModels(item.Items, nodeId, 0)
                };
                // The image is set after the initializer because it depends on the Type the
                // initializer has just assigned.
                treeNodeModel.Image = GetLenveIcon(treeNodeModel.Type);
                treeNodeModelList.Add(treeNodeModel);
            }
            return treeNodeModelList;
        }

        /// <summary>
        /// 获取因为对象（指定子节点）
        /// </summary>
        /// <param name="legerTree">台帐树节点</param>
        /// <returns></returns>
        public static List<TreeNodeModel> GetTreeNodeModelList(LedgerTreeVO legerTree)
        {
            var treeNodeModelList = new List<TreeNodeModel>();
            var nodeId = Guid.NewGuid().ToString("N");
            // This overload gives the single root the VO's own Name. The result is a one-element
            // list of the same shape as the other overload's.
            var treeNodeModel = new TreeNodeModel()
            {
                NodeID = nodeId,
                ParentID = "",
                ID = 0,
                UUID = legerTree.UUID,
                Name = legerTree.Name,
                Type = NoteType.Ledger,
                Items = GetTreeNodeModels(legerTree.Items, nodeId, 0)
            };
            treeNodeModel.Image = GetLenveIcon(treeNodeModel.Type);
            treeNodeModelList.Add(treeNodeModel);
            return treeNodeModelList;
        }

        /// <summary>
        /// 子节点转为UI对象
        /// </summary>
        /// <param name="items"></param>
        /// <param name="pid"></param>
        /// <param name="leave"></param>
        /// <returns></returns>
        private static List<TreeNodeModel> GetTreeNodeModels(List<LedgerTreeItemVO> items, string pid, int leave)
        {
            // Depth of the nodes built in this call: 1 for children of a root, 2 for their
            // children, and so on.
            leave = leave + 1;
            var treeNodeModelList = new List<TreeNodeModel>();
            foreach (var item in items)
            {
                var nodeId = Guid.NewGuid().ToString("N");
                // Type is the NoteType whose numeric value equals the depth, so the enum's member
                // order must follow the tree levels. A depth with no named member still casts, to
                // an unnamed value.
                var treeNodeModel = new TreeNodeModel()
                {
                    NodeID = nodeId,
                    ParentID = pid,
                    ID = 0,
                    UUID = item.UUID,
                    Name = item.Name,
                    Type = (NoteType)leave
                };
                treeNodeModel.Image = GetLenveIcon(treeNodeModel.Type);
                // Children are built recursively with this node's NodeID as their ParentID, so the
                // whole VO subtree is copied, however deep it is.
                treeNodeModel.Items = GetTreeNodeModels(item.Items, nodeId, leave);
                treeNodeModelList.Add(treeNodeModel);
            }

            return treeNodeModelList;
        }

        /// <summary>
        /// 获取图标
        /// </summary>     
        /// <param name="noteType"></param>
        /// <returns></returns>
        private static ImageSource GetLenveIcon(NoteType noteType)
        {
            // Ledger, Bay and Device each map to an icon loaded by pack URI from the application's
            // Image folder, and every call creates a new BitmapImage.
            switch (noteType)
            {
                case NoteType.Ledger:
                    {
                        return new BitmapImage(new Uri("pack://application:,,,/Image/IconTreeViewSite@24.png", UriKind.Absolute));
                    }
                case NoteType.Bay:
                    {
                        return new BitmapImage(new Uri("pack://application:,,,/Image/IconTreeViewBay@24.png", UriKind.Absolute));
                    }
                case NoteType.Device:
                    {
                        return new BitmapImage(new Uri("pack://application:,,,/Image/IconTreeViewDevice@24.png", UriKind.Absolute));
                    }
                default:
                    {
                        // Any other type gets no image, including a depth cast with no named
                        // member.
                        return null;
                    }
            }
        }

        /// <summary>
        /// 根据节点获取父节点
        /// </summary>
        /// <param name="noteID">节点ID</param>
        /// <param name="treeNodes">节点树</param>
        /// <returns></returns>
        public static TreeNodeModel GetLedgerNode(string noteID, List<TreeNodeModel> treeNodes)
        {
            // Returns the root that contains the node, or the root itself when the node is a root.
            // Matches are tried level by level, down to a root's grandchildren.
            foreach (var itemTree in treeNodes)
            {
                if (string.Equals(noteID, itemTree.NodeID))
                {
                    return itemTree;
                }

                foreach (var itemBay in itemTree.Items)
                {
                    if (string.Equals(noteID, itemBay.NodeID))
                    {
                        return itemTree;
                    }

                    foreach (var itemDevice in itemBay.Items)
                    {
                        if (string.Equals(noteID, itemDevice.NodeID))
                        {
                            return itemTree;
                        }
                    }
                }
            }

            // Null when no node in the top three levels has this ID.
            return null;
        }

        /// <summary>
        /// 获取父节点
        /// </summary>
        /// <param name="model"></param>
        /// <param name="treeNodes"></param>
        /// <returns></returns>
        public static TreeNodeModel GetParentNodeModel(TreeNodeModel model, List<TreeNodeModel> treeNodes)
        {
            // This method returns the direct parent, unlike GetLedgerNode: a root maps to itself,
            // a root's child maps to the root, and a grandchild maps to the child that holds it.
            foreach (var item1 in treeNodes)
            {
                if (string.Equals(item1.NodeID, model.NodeID)) return item1;
                foreach (var item2 in item1.Items)
                {
                    if (string.Equals(model.NodeID, item2.NodeID)) return item1;
                    foreach (var item3 in item2.Items)
                    {
                        if (string.Equals(model.NodeID, item3.NodeID)) return item2;
                    }
                }
            }

            // Null when no node in the first three levels has the model's NodeID.
            return null;
        }

        /// <summary>
        /// 层级类型转换
        /// </summary>
        /// <param name="noteType"></param>
        /// <returns></returns>
        public static LedgerTreeItemType GetTreeItemType(NoteType noteType)
        {
            // Every type other than Bay maps to Device, Ledger included.
            if (noteType == NoteType.Bay)
            {
                return LedgerTreeItemType.Bay;
            }
            else
            {
                return LedgerTreeItemType.Device;
            }
        }
        /// <summary>
        /// 层级类型转换
        /// </summary>
        /// <param name="noteType"></param>
        /// <returns></returns>
        public static PelriBex.Navitir.Controller.VO.Main.TreeNodeType TreeNodeType(NoteType noteType)
        {
            // Ledger roots map to Site. Every type other than Ledger and Bay maps to Device.
            if (noteType == NoteType.Ledger)
            {
                return Navitir.Controller.VO.Main.TreeNodeType.Site;
            }
            else if (noteType == NoteType.Bay)
            {
                return Navitir.Controller.VO.Main.TreeNodeType.Bay;
            }
            else
            {
                return Navitir.Controller.VO.Main.TreeNodeType.Device;
            }
        }

        /// <summary>
        /// 根据节点模型获取树位置
        /// </summary>
        /// <param name="treeNodes"></param>
        /// <param name="treeNodeModel"></param>
        /// <returns></returns>
        public static int GetTreeNodeIndex(List<TreeNodeModel> treeNodes, TreeNodeModel treeNodeModel)
        {
            // Returns the node's position among its siblings, not its position in the whole tree.
            // Example: with roots A and B, where B holds bays X and Y, the result for Y is 1, the
            // same as for B.
            for (int i = 0; i < treeNodes.Count; i++)
            {
                var nodeModel1 = treeNodes[i];
                for (int j = 0; j < nodeModel1.Items.Count; j++)
                {
                    var nodeModel2 = nodeModel1.Items[j];
                    for (int k = 0; k < nodeModel2.Items.Count; k++)
                    {
                        // Grandchildren are checked before their parent and roots are checked
                        // last. NodeIDs are fresh GUIDs, so the order only decides how soon the
                        // search ends.
                        if (string.Equals(nodeModel2.Items[k].NodeID, treeNodeModel.NodeID))
                        {
                            return k;
                        }
                    }
                    if (string.Equals(nodeModel2.NodeID, treeNodeModel.NodeID))
                    {
                        return j;
                    }
                }
                if (string.Equals(nodeModel1.NodeID, treeNodeModel.NodeID))
                {
                    return i;
                }
            }
            // -1 when the node is not within the first three levels.
            return -1;
        }

        /// <summary>
        /// Returns the size of the sibling list that holds the node, which pairs it with
        /// GetTreeNodeIndex: a device gets its bay's child count, and a bay gets its root's child
        /// count.
        /// </summary>
        public static int GetTreeNodeCount(List<TreeNodeModel> treeNodes, TreeNodeModel treeNodeModel)
        {
            foreach (var itemTree in treeNodes)
            {
                foreach (var itemBay in itemTree.Items)
                {
                    foreach (var itemDevice in itemBay.Items)
                    {
                        if (string.Equals(itemDevice.NodeID, treeNodeModel.NodeID))
                        {
                            return itemBay.Items.Count;
                        }
                    }
                    if (string.Equals(itemBay.NodeID, treeNodeModel.NodeID))
                    {
                        return itemTree.Items.Count;
                    }
                }
            }
            // Root nodes and nodes not found at all both fall through to the count of the root
            // list.
            return treeNodes.Count; ;
        }

        /// <summary>
        /// 获取工位信息
        /// </summary>
        /// <param name="selectedItem"></param>
        /// <returns></returns>
        private static LedgerTreeItemVO GetBayNode(LedgerTreeItemVO selectedItem)
        {
            // Searches the VO's own ledger tree two levels deep and matches on Type and Name, not
            // on identity. A direct match returns that item; a match among its children returns
            // the item that holds it, which for a device is its bay. When names repeat, the first
            // match in list order wins.
            foreach (var item in selectedItem.LedgerTree.Items)
            {
                if (item.Type == selectedItem.Type && item.Name == selectedItem.Name)
                {
                    return item;
                }
                foreach (var child in item.Items)
                {
                    if (child.Type == selectedItem.Type && child.Name == selectedItem.Name)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 选中节点
        /// </summary>
        /// <param name="ledgerTree"></param>
        /// <param name="selectedItem"></param>
        public static void SetSelectedTreeItem(TreeView ledgerTree, LedgerTreeItemVO selectedItem, ICommand command)
        {
            // With no selection, the first root is selected and the command runs with the tree's
            // SelectedItem. This is the only path that runs the command.
            if (selectedItem == null)
            {
                if (ledgerTree.Items.Count > 0)
                {
                    // The container may not exist yet. UpdateLayout forces it to be generated so a
                    // second lookup can find it, and if that also fails nothing is selected.
                    TreeViewItem tv = ledgerTree.ItemContainerGenerator.ContainerFromItem(ledgerTree.Items[0]) as TreeViewItem;
                    if (tv == null)
                    {
                        ledgerTree.UpdateLayout();
                        tv = ledgerTree.ItemContainerGenerator.ContainerFromItem(ledgerTree.Items[0]) as TreeViewItem;
                        if (tv == null) return;
                    }
                    tv.IsSelected = true;
                    command.Execute(ledgerTree.SelectedItem);
                }
                return;
            }

            // The bay that holds the target decides which second-level container to expand.
            // Without it, the method stops and leaves the selection unchanged.
            var bayNode = GetBayNode(selectedItem);
            if (bayNode == null) return;


            // Roots are walked in order. Each one is expanded and laid out so its child containers
            // exist before ContainerFromItem is called on them.
            foreach (TreeNodeModel nodeStation in ledgerTree.Items)
            {
                //查找第二层。
                DependencyObject depObject = ledgerTree.ItemContainerGenerator.ContainerFromItem(nodeStation);
                if (depObject is TreeViewItem)
                {
                    TreeViewItem node1 = depObject as TreeViewItem;
                    node1.IsExpanded = true;
                    node1.UpdateLayout();

                    //查找第三层。
                    foreach (TreeNodeModel item in node1.Items)
                    {
                        TreeViewItem itemContainer = node1.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;

                        // A bay is selected by its name alone at the second level of the view
                        // tree, and the first match ends the search.
                        if ((item.Name == selectedItem.Name) && selectedItem.Type == LedgerTreeItemType.Bay)
                        {
                            itemContainer.IsSelected = true;
                            itemContainer.UpdateLayout();
                            return;
                        }
                        // For a device, the bay found earlier is expanded and laid out so its
                        // device containers can be looked up.
                        if (item.Name == bayNode.Name)
                        {

                            itemContainer.IsExpanded = true;
                            itemContainer.UpdateLayout();

                            //查找第四层。
                            foreach (TreeNodeModel subItem in itemContainer.Items)
                            {
                                TreeViewItem subContainer = itemContainer.ItemContainerGenerator.ContainerFromItem(subItem) as TreeViewItem;

                                // Devices are matched by name within that bay only, and the first
                                // match is selected and ends the search.
                                if ((subItem.Name == selectedItem.Name) && selectedItem.Type == LedgerTreeItemType.Device)
                                {
                                    subContainer.IsSelected = true;
                                    subContainer.UpdateLayout();
                                    return;
                                }

                                subContainer.UpdateLayout();
                            }
                        }
                    }
                }
            };
        }

    }
}
