/*
 * Extends the WPF tree view so a click selects the node under the mouse and a double click toggles
 * that node's expansion by hand. Expanded and Collapsed events from child items record the
 * affected item in selectedItemPre and its new state in type. The click handler flips type on a
 * multi-click and passes it to SelectItemByClick. That method hit-tests the containers
 * recursively, applies the state only to the remembered item, selects the hit item and re-syncs
 * both fields. isexpanding stays true during this work so expansion changes it makes do not feed
 * back into the fields.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using PelriBex.Navitir.BaseUIV2;

namespace PelriBex.Navitir.BaseUIV2.Controls
{
    public class TreeViewExt : TreeView
    {
        static TreeViewExt()
        {
            // Points the theme lookup at a style keyed to TreeViewExt instead of the base TreeView
            // style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeViewExt),
              new FrameworkPropertyMetadata(typeof(TreeViewExt)));
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            this.MouseLeftButtonDown += new MouseButtonEventHandler(TreeViewExt_MouseLeftButtonDown);
            // Registering on the tree catches Collapsed and Expanded as they bubble up from any
            // nested TreeViewItem, and OriginalSource gives that item.
            this.AddHandler(TreeViewItem.CollapsedEvent, new RoutedEventHandler(chapterTree_Collapsed));
            this.AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler(chapterTree_Expanded));
        }

        /// <summary>
        /// Pending state for the next click: 0 leaves expansion alone, 1 collapses and 2 expands.
        /// It starts at 0, so clicks made before any expand or collapse change nothing.
        /// </summary>
        int type;
        bool isexpanding = false;//处理tree双击展开，关闭事件，与双双击事件冲突
        void chapterTree_Expanded(object sender, RoutedEventArgs e)
        {
            if (isexpanding == false)
            {
                if (this.IsLoaded == true)
                {
                    selectedItemPre = e.OriginalSource as TreeViewItem;
                    type = 2;
                }
            }
        }

        void chapterTree_Collapsed(object sender, RoutedEventArgs e)
        {
            if (isexpanding == false)
            {
                if (this.IsLoaded == true)
                {
                    selectedItemPre = e.OriginalSource as TreeViewItem;
                    type = 1;
                }
            }
        }

        /// <summary>
        /// 上个选择的树级点
        /// </summary>
        private TreeViewItem selectedItemPre;
        //鼠标双击事件（由于目前treeviewitem的MouseDoubleClick事件并不能对双击的结果做为true的处理，所以只能用左键单击事件来实现了
        private void TreeViewExt_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                isexpanding = true;
                Console.WriteLine("chapterTree_MouseLeftButtonDown" + e.ClickCount.ToString());
                if (e.ClickCount != 1)
                {
                    // Example: node A was just expanded, so type is 2. On the second click of a
                    // double click, type becomes 1 and SelectItemByClick collapses A, because A is
                    // still selectedItemPre.
                    if (type == 1)
                    {
                        type = 2;
                    }
                    else if (type == 2)
                    {
                        type = 1;
                    }
                }
                SelectItemByClick(this, type);//点击或快速单击
            }
            finally
            {
                // The reset sits in finally so that an exception during the hit test cannot leave
                // the Expanded and Collapsed handlers ignoring events.
                isexpanding = false;
            }
        }

        /// <summary>
        /// 自写支持快速收起的功能，返回值暂时没有用到
        /// </summary>
        /// <param name="source"></param>
        /// <param name="isExpanded">0:不设置节点状态 1:收起 2:展开</param>
        /// <returns></returns>
        private TreeViewItem SelectItemByClick(ItemsControl source, int isExpanded)
        {
            if (source is TreeView==false && source is TreeViewItem==false)
            {
                throw new ArgumentException("只支持参数为TreeView或者TreeViewItem", "source");
            }
            for (int i = source.Items.Count - 1; i >= 0; i--)//从下往上遍历
            {
                object item = source.Items[i];//项
                TreeViewItem treeItem = source.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;//转换为树级点
                if (treeItem == null)
                {
                    // A missing container ends the search at this level. One level up, the
                    // enclosing item then counts as the hit.
                    return null;
                }
                Point p = Mouse.GetPosition(treeItem);
                // Descendant bounds include an expanded item's children, so this test covers the
                // whole branch, and the recursion below narrows it down to the deepest hit.
                System.Windows.Rect branchBounds = VisualTreeHelper.GetDescendantBounds(treeItem);//树级点的矩形区域
                if (branchBounds.Contains(p))
                {
                    if (treeItem.IsExpanded == true)//该树级点是否是展开状态
                    {
                        TreeViewItem returnItem = SelectItemByClick(treeItem, isExpanded);//设置下级的树级点的选择
                        if (returnItem != null)
                        {
                            return returnItem;
                        }
                    }
                    if (isExpanded > 0)
                    {
                        if (selectedItemPre != null && selectedItemPre == treeItem)
                        {
                            // Only the remembered item is toggled, so a first click on a different
                            // node selects it without changing its expansion.
                            treeItem.IsExpanded = (isExpanded > 1) ? true : false;//是否折叠，{false:折叠 true:打开}
                        }
                    }                    
                    treeItem.IsSelected = true;//设置树级点为选中状态
                    if (selectedItemPre != treeItem)//单击的是新的树级点
                    {

                        // Re-syncing type with the state actually shown makes the next double
                        // click toggle from there. A collapsed node gets 1, which a double click
                        // flips to 2, expanding it.
                        type = (treeItem.IsExpanded == true ? 2 : 1);
                    }
                    selectedItemPre = treeItem;
                    return treeItem;
                }
            }
            return null;
        }
    }
}
