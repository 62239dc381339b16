/*
 * A combo box whose drop-down holds a search box and a three-level tree (root, middle items, leaf
 * items) taken from named template parts. Assigning TreeItemsSource copies it into
 * TreeItemsSource2, which is the list actually displayed, and selects the first root. Pressing
 * Enter or clicking the search box's tail icon rebuilds TreeItemsSource2 as a filtered tree of
 * copied nodes. A selection, whether it comes from the tree or from loading data, goes through
 * CommondSelect. That call writes a slash-joined path into TextContent by matching the item
 * against the original TreeItemsSource, then raises OnSelectedItemEvent. The enterPre flag is
 * shared between the key handler and the selection handler, and the template parts must be
 * resolved in OnApplyTemplate before the key and size handlers use them.
 */
using PelriBex.XCloud.Infrastructure.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace PelriBex.Navitir.BaseUIV2.Controls
{
    /// <summary>
    /// 树形下拉框
    /// </summary>
    public class ComboBoxTreeExt : ComboBox
    {
        #region Dependency

        /// <summary>
        /// 显示文本的依赖属性
        /// </summary>
        public static readonly DependencyProperty TextContentProperty =
            DependencyProperty.Register(
                "TextContent",
                typeof(string),
                typeof(ComboBoxTreeExt),
                new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 图标依赖属性
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register(
                "Icon",
                typeof(ImageSource),
                typeof(ComboBoxTreeExt),
                new FrameworkPropertyMetadata((ImageSource)null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 下拉树数据依赖属性
        /// </summary>
        public static readonly DependencyProperty TreeItemsSourceProperty =
           DependencyProperty.Register(
               "TreeItemsSource",
               typeof(List<TreeItemModel>),
               typeof(ComboBoxTreeExt),
               new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, PropertyChangedCallback));

        /// <summary>
        /// 下拉树数据依赖属性
        /// </summary>
        public static readonly DependencyProperty TreeItemsSource2Property =
         DependencyProperty.Register(
             "TreeItemsSource2",
             typeof(List<TreeItemModel>),
             typeof(ComboBoxTreeExt),
             new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 搜索依赖属性
        /// </summary>
        public static readonly DependencyProperty SearchContentProperty =
            DependencyProperty.Register(
                "SearchContent",
                typeof(string),
                typeof(ComboBoxTreeExt),
                new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SearchChangedCallback));

        #endregion

        /// <summary>
        /// 是否由回车键触发
        /// </summary>
        private bool enterPre;

        /// <summary>
        /// 显示文本内容
        /// </summary>
        public string TextContent
        {
            get { return (string)this.GetValue(TextContentProperty); }
            set { this.SetValue(TextContentProperty, value); }
        }

        /// <summary>
        /// 显示图片
        /// </summary>
        public ImageSource Icon
        {
            get { return (ImageSource)this.GetValue(IconProperty); }
            set { this.SetValue(IconProperty, value); }
        }

        /// <summary>
        /// 树形下拉框数据
        /// </summary>
        public List<TreeItemModel> TreeItemsSource
        {
            get { return (List<TreeItemModel>)this.GetValue(TreeItemsSourceProperty); }
            set { this.SetValue(TreeItemsSourceProperty, value); }
        }

        /// <summary>
        /// 属性改变回调
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ComboBoxTreeExt).SetTreeData();
        }

        /// <summary>
        /// 设置树的数据
        /// </summary>
        private void SetTreeData()
        {
            // Round-trips the source through JsonUtil, so the IsSelect change below is made on the
            // deserialized list rather than on the bound TreeItemsSource.
            List<TreeItemModel> treeModelList = JsonUtil.FromJson<List<TreeItemModel>>(JsonUtil.ToJson(TreeItemsSource, false));

            // On a null or empty source nothing is selected, TextContent is left as it was, and
            // the displayed list becomes that null or empty result.
            if (treeModelList != null && treeModelList.Count > 0)
            {
                this.TextContent = treeModelList[0].Name;
                treeModelList[0].IsSelect = true;
                // Reports the first root as the selection, so TextContent becomes that root's name
                // and listeners get the event as soon as data is loaded.
                CommondSelect(treeModelList[0]);
            }

            // Assigned last, after the first root has been flagged, so the tree shows that node as
            // selected.
            TreeItemsSource2 = treeModelList;
        }

        /// <summary>
        /// 显示的树下拉框数据
        /// </summary>
        public List<TreeItemModel> TreeItemsSource2
        {
            get { return (List<TreeItemModel>)this.GetValue(TreeItemsSource2Property); }
            set { this.SetValue(TreeItemsSource2Property, value); }
        }

        /// <summary>
        /// 搜索框内容
        /// </summary>
        public string SearchContent
        {
            get { return (string)this.GetValue(SearchContentProperty); }
            set { this.SetValue(SearchContentProperty, value); }
        }

        /// <summary>
        /// 搜索框内容改变回调
        /// </summary>
        private static void SearchChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        static ComboBoxTreeExt()
        {
            // Makes the theme style keyed by ComboBoxTreeExt apply, which supplies the named parts
            // read in OnApplyTemplate.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboBoxTreeExt), new FrameworkPropertyMetadata(typeof(ComboBoxTreeExt)));
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.Return)
            {
                // enterPre stays true only while the filtered tree is swapped in, so selection
                // changes raised by that swap report the old item instead of a new one.
                enterPre = true;
                // Marking Enter handled keeps the base ComboBox from also acting on the key.
                e.Handled = true;
                SetChangeTreeData();
                enterPre = false;
            }
            else if (e.Key == Key.Down || e.Key == Key.Up)
            {
                // Up and Down move keyboard focus into the tree so the arrow keys step through its
                // nodes.
                treeView.Focus();
            }
        }

        /// <summary>
        /// 从搜索框设置树的数据
        /// </summary>
        private void SetChangeTreeData()
        {
            // Filters a fresh copy of the source, so the nodes found below are separate from the
            // bound list.
            List<TreeItemModel> treeModelList = JsonUtil.FromJson<List<TreeItemModel>>(JsonUtil.ToJson(TreeItemsSource, false));

            List<TreeItemModel> treeEquimentList = new List<TreeItemModel>();
            List<TreeItemModel> treeGroupList = new List<TreeItemModel>();

            // Only the second and third levels are searched; root names are never matched.
            // Contains is ordinal and case-sensitive, and an empty SearchContent matches every
            // node, which rebuilds the whole tree.
            foreach (TreeItemModel treeRoot in treeModelList ?? new List<TreeItemModel>())
            {
                foreach (TreeItemModel treeItem in treeRoot.Items)
                {
                    if (treeItem.Name.Contains(this.SearchContent))
                    {
                        treeEquimentList.Add(treeItem);
                    }

                    foreach (TreeItemModel treeGroup in treeItem.Items)
                    {
                        if (treeGroup.Name.Contains(this.SearchContent))
                        {
                            treeGroupList.Add(treeGroup);
                        }
                    }
                }
            }

            List<TreeItemModel> dataList = new List<TreeItemModel>();
            // When nothing matches, dataList stays empty and the displayed tree is cleared.
            if (treeEquimentList.Count > 0 || treeGroupList.Count > 0)
            {
                // The result always has a single root, copied from the first root, even when the
                // matches came from other roots.
                TreeItemModel treeRoot = treeModelList[0];
                TreeItemModel node = GetTreeItemModel(treeRoot);
                dataList.Add(node);

                // Each matched leaf is placed under a copy of its parent, found by ParentID equal
                // to NodeID. A parent copy is created once and reused for later leaves under the
                // same parent.
                for (int i = 0; i < treeGroupList.Count; i++)
                {
                    TreeItemModel device = treeGroupList[i];
                    TreeItemModel location = node.Items.Find(a => string.Equals(a.NodeID, device.ParentID));
                    if (location == null)
                    {
                        // The parent is looked up among the second-level nodes of every root, not
                        // just the first one.
                        TreeItemModel treeRootModel = treeModelList.SelectMany(r => r.Items).FirstOrDefault(a => string.Equals(a.NodeID, device.ParentID));
                        location = GetTreeItemModel(treeRootModel);

                        node.Items.Add(location);
                    }

                    TreeItemModel deviceNode = GetTreeItemModel(device);
                    location.Items.Add(deviceNode);
                }

                // Runs after the leaf loop, so a second-level node that matched by itself and
                // already holds matched leaves is kept once with those leaves. Otherwise it is
                // added with no children; for example, searching "A" for a node "A1" with no
                // matching leaf shows "A1" alone.
                foreach (TreeItemModel equiment in treeEquimentList)
                {
                    TreeItemModel location = node.Items.Find(a => string.Equals(a.NodeID, equiment.NodeID));
                    if (location == null)
                    {
                        location = GetTreeItemModel(equiment);
                        node.Items.Add(location);
                    }
                }
            }

            // Replacing the displayed list resets the tree's items, which is what makes enterPre
            // matter in the selection handler.
            TreeItemsSource2 = dataList;
        }

        /// <summary>
        /// 树形控件
        /// </summary>
        TreeView treeView;
        /// <summary>
        /// 弹出框
        /// </summary>
        Popup popup;
        /// <summary>
        /// 边框
        /// </summary>
        Border border;
        /// <summary>
        /// 边框
        /// </summary>
        Border bder;
        /// <summary>
        /// 搜索框
        /// </summary>
        CTextBoxSearch searchTxt;
        /// <summary>
        /// 被选中树节点
        /// </summary>
        TreeItemModel selectTreeItem;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as-casts leave a field null when the template has no part of that name; events
            // below are attached only to the parts that were found.
            treeView = this.GetTemplateChild("ledgerTree") as TreeView;
            bder = this.GetTemplateChild("bder") as Border;
            popup = this.GetTemplateChild("PART_Popup") as Popup;
            border = this.GetTemplateChild("Border") as Border;
            searchTxt = this.GetTemplateChild("searchTxt") as CTextBoxSearch;

            if (treeView != null)
            {
                treeView.SelectedItemChanged += Tree_SelectedItemChanged;
                treeView.MouseDoubleClick += Tree_MouseDoubleClick;
            }

            if (popup != null)
            {
                popup.Opened += Popup_Opened;
                popup.Closed += Popup_Closed;
            }

            if (searchTxt != null)
            {
                searchTxt.TailIconClick += SearchTxt_TailIconClick;
            }
        }

        /// <summary>
        /// Clicking the search box's tail icon runs the same filter as Enter, but with enterPre
        /// false.
        /// </summary>
        private void SearchTxt_TailIconClick(object sender, EventArgs e)
        {
            SetChangeTreeData();
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // Keeps the drop-down border as wide as the control and leaves 28 units for the rest
            // of the row: a control 200 wide gives the search box a minimum width of 172.
            this.bder.Width = this.ActualWidth;
            this.searchTxt.MinWidth = this.ActualWidth - 28;
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Popup_Closed(object sender, EventArgs e)
        {
            // Restores all four rounded corners once the drop-down closes.
            border.CornerRadius = new CornerRadius(5);
        }

        /// <summary>
        /// 打开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Popup_Opened(object sender, EventArgs e)
        {
            // Squares off the bottom corners while open so the box joins the drop-down below it.
            border.CornerRadius = new CornerRadius(5, 5, 0, 0);
        }

        /// <summary>
        /// 获取树节点模型数据
        /// </summary>
        /// <param name="treeNodeModel"></param>
        /// <returns></returns>
        private TreeItemModel GetTreeItemModel(TreeItemModel treeNodeModel)
        {
            // Copies the node's fields but gives it a new, empty Items list, so callers add only
            // the children that matched. Type is rebuilt by passing the source's Type through
            // GetHashCode and casting the result to ItemType.
            TreeItemModel data = new TreeItemModel()
            {
                ID = treeNodeModel.ID,
                Image = treeNodeModel.Image,
                Name = treeNodeModel.Name,
                NodeID = treeNodeModel.NodeID,
                ParentID = treeNodeModel.ParentID,
                RootNode = treeNodeModel.RootNode,
                UUID = treeNodeModel.UUID,
                IsOpen = treeNodeModel.IsOpen,
                IsSelect = treeNodeModel.IsSelect,
                Type = (ItemType)treeNodeModel.Type.GetHashCode(),
                Items = new List<TreeItemModel>()
            };
            return data;
        }

        /// <summary>
        /// 双击树节点事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tree_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Raised by CommondSelect with the tree view as sender and a TreeSelectParm that wraps the
        /// selected item, which may be null.
        /// </summary>
        public event EventHandler OnSelectedItemEvent;
        /// <summary>
        /// 树选中节点变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (enterPre)
            {
                // During an Enter-triggered rebuild the previous item is kept as the selection
                // rather than whatever the tree reports after the swap.
                this.selectTreeItem = e.OldValue as TreeItemModel;
            }
            else
            {
                this.selectTreeItem = e.NewValue as TreeItemModel;
            }
            CommondSelect(selectTreeItem);
        }

        /// <summary>
        /// 命令选择树节点
        /// </summary>
        /// <param name="selectTreeItem"></param>
        private void CommondSelect(TreeItemModel selectTreeItem)
        {
            // Written before the event is raised, so handlers already see the updated text.
            this.TextContent = GetSelectContent(selectTreeItem);

            if (OnSelectedItemEvent != null)
            {
                OnSelectedItemEvent.Invoke(treeView, new TreeSelectParm(selectTreeItem));
            }
        }

        /// <summary>
        /// 设置被选中节点的名称
        /// </summary>
        /// <param name="treeItem"></param>
        /// <returns></returns>
        private string GetSelectContent(TreeItemModel treeItem)
        {
            // Items are matched by Type and Name rather than by reference, because displayed nodes
            // are copies. The original TreeItemsSource is walked depth-first, and the first hit
            // wins, giving "Root", "Root/Middle" or "Root/Middle/Leaf". A null item or no match
            // gives an empty string.
            string result = "";
            if (treeItem == null)
            {
                return result;
            }

            foreach (TreeItemModel treeRoot in TreeItemsSource)
            {
                //如果是区域节点
                if (treeRoot.Type == treeItem.Type && treeRoot.Name == treeItem.Name)
                {
                    result = treeRoot.Name;
                    return result;
                }

                foreach (TreeItemModel treeItemModel in treeRoot.Items)
                {
                    //如果是位置节点
                    if (treeItemModel.Type == treeItem.Type && treeItemModel.Name == treeItem.Name)
                    {
                        // For a second-level match the root's name is prepended, so "Room1" under
                        // "North" reads "North/Room1".
                        result = treeRoot.Name + "/" + treeItemModel.Name;
                        return result;
                    }

                    foreach (TreeItemModel deviceModel in treeItemModel.Items)
                    {
                        //如果是设备节点
                        if (deviceModel.Type == treeItem.Type && deviceModel.Name == treeItem.Name)
                        {
                            // A third-level match gives all three names, such as
                            // "North/Room1/Pump"; if two leaves share a type and name, the one met
                            // first in this walk decides the path.
                            result = treeRoot.Name + "/" + treeItemModel.Name + "/" + deviceModel.Name;
                            return result;
                        }
                    }
                }
            }
            return result;
        }
    }
}
