/*
 * Adds click-driven selection to a WPF TreeView: a left or right click selects the node under the
 * mouse, and a double click toggles that node open or shut. The field type carries the pending
 * expand state (0 use current, 1 collapse, 2 expand) between handlers. The expand and collapse
 * handlers record the node that changed, and SelectItemByClick applies the state only when the
 * clicked node is that recorded node. The isexpanding flag hides expansion changes made during a
 * click from those handlers, and a right click also raises RightButtonNotice with the hit node,
 * which may be null.
 */
using PelriBex.LanguageUtils;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace PelriBex.NaviTiR.ViewModel.Shared
{
    public class TreeViewSelection
    {
        private readonly TreeView treeView;
        public TreeViewSelection(TreeView treeView)
        {
            this.treeView = treeView;
            this.treeView.MouseLeftButtonDown += this.TreeView_MouseLeftButtonDown;
            // Registered on the tree for the item routed events, so one handler hears expand and
            // collapse from every nested item.
            this.treeView.AddHandler(System.Windows.Controls.TreeViewItem.CollapsedEvent, new RoutedEventHandler(TreeView_Collapsed));
            this.treeView.AddHandler(System.Windows.Controls.TreeViewItem.ExpandedEvent, new RoutedEventHandler(TreeView_Expanded));
            this.treeView.PreviewMouseRightButtonDown += this.TreeView_PreviewMouseRightButtonDown;
        }

        public event RightButtonHandler RightButtonNotice;

        /// <summary>
        /// 右键选择节点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem selectItem = SelectItemByClick(treeView, type);
            if (RightButtonNotice != null)
            {
                RightButtonNotice(selectItem);
            }
        }

        private int type = 0;

        private bool isexpanding = false;
        private void TreeView_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                isexpanding = true;
                System.Console.WriteLine("chapterTree_MouseLeftButtonDown" + e.ClickCount);
                // On a double click the pending state is flipped: if node A was last expanded
                // (type 2) it becomes 1, so the click collapses A; a type of 0 is left alone.
                if (e.ClickCount != 1)
                {
                    if (type == 1)
                    {
                        type = 2;
                    }
                    else if (type == 2)
                    {
                        type = 1;
                    }
                }

                SelectItemByClick(this.treeView, type);
            }
            finally
            {
                // Cleared in finally so an exception does not leave the expand handlers muted.
                isexpanding = false;
            }
        }

        private System.Windows.Controls.TreeViewItem selectedItemPre;

        private void TreeView_Expanded(object sender, RoutedEventArgs e)
        {
            // Ignored while a click is being handled and before the tree is loaded, so only
            // changes made outside the click handler are recorded.
            if ((!this.isexpanding) && (this.treeView.IsLoaded))
            {
                this.selectedItemPre = (e.OriginalSource as System.Windows.Controls.TreeViewItem);
                type = 2;
            }
        }

        private void TreeView_Collapsed(object sender, RoutedEventArgs e)
        {
            if ((!this.isexpanding) && (this.treeView.IsLoaded))
            {
                this.selectedItemPre = (e.OriginalSource as System.Windows.Controls.TreeViewItem);
                type = 1;
            }
        }


        /// <summary>
        /// 找到鼠标指向的节点
        /// </summary>
        /// <param name="source"></param>
        /// <param name="isExpanded">0应用当前状态，1收缩，2扩展</param>
        /// <returns></returns>
        private TreeViewItem SelectItemByClick(ItemsControl source, int isExpanded)
        {
            if (!(source is TreeView))
            {
                if (!(source is TreeViewItem))
                    throw new ArgumentException(LanguageUtil.GetLanguageStr("ResSupportParam"), "source");
            }
            // Walks children from last to first and stops at the first one whose container is not
            // generated, returning null.
            for (int i = source.Items.Count - 1; i >= 0; i--)
            {
                object o = source.Items[i];
                TreeViewItem item = source.ItemContainerGenerator.ContainerFromItem(o) as TreeViewItem;
                if (item == null)
                    return null;
                Point locationPoint = Mouse.GetPosition(item);
                // Descendant bounds include an expanded node's children, so the hit is refined by
                // recursing into the node before taking the node itself.
                if (VisualTreeHelper.GetDescendantBounds(item).Contains(locationPoint))
                {
                    if (item.IsExpanded)
                    {
                        TreeViewItem hitItem = SelectItemByClick(item, isExpanded);
                        if (hitItem != null)
                            return hitItem;
                    }
                    if (isExpanded > 0)
                    {
                        if (selectedItemPre != null && selectedItemPre == item)
                        {
                            // Only the recorded node is changed: 2 expands it and 1 collapses it.
                            item.IsExpanded = isExpanded > 1 ? true : false;
                        }
                    }
                    item.IsSelected = true;
                    if (selectedItemPre != item)
                    {
                        // Selecting a different node resets the pending state to match that node's
                        // current expansion.
                        type = item.IsExpanded ? 2 : 1;
                    }
                    selectedItemPre = item;
                    return item;
                }
            }
            return null;
        }
    }
}
