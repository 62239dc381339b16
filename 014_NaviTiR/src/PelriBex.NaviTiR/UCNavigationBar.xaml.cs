/*
 * Drives a side navigation bar of eight items, each made of a background border, a second border,
 * an image and a label from XAML, grouped in itemList. Mouse handlers on those parts share one
 * selection model. Moving over an unselected item tints it with ThemeColor2. Releasing a button on
 * any part selects that item (ThemeColor13 background, red second border) and raises
 * SelectEventHandler with its list index when the index changes. Grid_MouseLeave clears the hover
 * tint. The expand button switches between the full layout and one with the title columns zeroed,
 * saving the title width for restoring.
 */
using PelriBex.NaviTiR.Controls;
using PelriBex.NaviTiR.Utils;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PelriBex.NaviTiR
{
    /// <summary>
    /// UCNavigationBar.xaml 的交互逻辑：主窗体左侧导航栏（总览、台账、设备、设置、首页、台账管理、任务、日常巡检），可展开/收起
    /// </summary>
    public partial class UCNavigationBar : UserControl
    {
        public event SelectItemDelegate SelectEventHandler;

        /// <summary>
        /// List order fixes the index passed to SelectEventHandler: item0 is 0 and item7 is 7.
        /// </summary>
        private List<NaviBarItemModel> itemList = new List<NaviBarItemModel>();
        private GridLength colTitleWidth;
        private bool isExpand = true;
        /// <summary>
        /// Starts at 0 to match item 0 being selected at construction, so a first click on item 0
        /// raises no event.
        /// </summary>
        private int selectIndex = 0;

        public UCNavigationBar()
        {
            this.InitializeComponent();

            // Only the IsSelect flag is set here; backgrounds are first painted by Item_MouseUp.
            itemList.Add(new NaviBarItemModel() { Border = bdItem0, Border2 = bdLItem0, Image = imgItem0, Label = lblItem0, IsSelect = true });
            itemList.Add(new NaviBarItemModel() { Border = bdItem1, Border2 = bdLItem1, Image = imgItem1, Label = lblItem1 });
            itemList.Add(new NaviBarItemModel() { Border = bdItem2, Border2 = bdLItem2, Image = imgItem2, Label = lblItem2 });
            itemList.Add(new NaviBarItemModel() { Border = bdItem3, Border2 = bdLItem3, Image = imgItem3, Label = lblItem3 });
            itemList.Add(new NaviBarItemModel() { Border = bdItem4, Border2 = bdLItem4, Image = imgItem4, Label = lblItem4 });
            itemList.Add(new NaviBarItemModel() { Border = bdItem5, Border2 = bdLItem5, Image = imgItem5, Label = lblItem5 });
            itemList.Add(new NaviBarItemModel() { Border = bdItem6, Border2 = bdLItem6, Image = imgItem6, Label = lblItem6 });
            itemList.Add(new NaviBarItemModel() { Border = bdItem7, Border2 = bdLItem7, Image = imgItem7, Label = lblItem7 });

            itemList.ForEach(item =>
            {
                // MouseMove is hooked on Border and Label only, while MouseUp is hooked on all
                // four parts.
                item.Border.MouseMove += Item_MouseMove;
                item.Label.MouseMove += Item_MouseMove;
                item.Border.MouseUp += Item_MouseUp;
                item.Border2.MouseUp += Item_MouseUp;
                item.Image.MouseUp += Item_MouseUp;
                item.Label.MouseUp += Item_MouseUp;
            });

            this.btnExpand.MouseUp += (sender, e) => ToggleStatus();
        }

        private NaviBarItemModel GetItem(object sender)
        {
            // Matches sender by reference against each item's parts and gives null if none
            // matches.
            return itemList.Find(a => a.Border == sender || a.Border2 == sender || a.Image == sender || a.Label == sender);
        }

        private void Item_MouseMove(object sender, MouseEventArgs e)
        {
            NaviBarItemModel item = GetItem(sender);
            itemList.ForEach(a =>
            {
                if (!a.IsSelect)
                {
                    a.Border.Background = a == item ? ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor2") : new SolidColorBrush(Colors.Transparent);
                }
            });
        }

        private void Item_MouseUp(object sender, MouseButtonEventArgs e)
        {
            NaviBarItemModel item = GetItem(sender);
            for (int index = 0; index < itemList.Count; index++)
            {
                NaviBarItemModel a = itemList[index];
                a.IsSelect = a == item;
                a.Border.Background = a.IsSelect ? ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor13") : new SolidColorBrush(Colors.Transparent);
                a.Border2.Background = a.IsSelect ? new SolidColorBrush(Colors.Red) : new SolidColorBrush(Colors.Transparent);
                // Every click repaints, but the event is raised only on a change: with selectIndex
                // 0, clicking item 3 raises 3, and clicking it again raises nothing.
                if (a.IsSelect && selectIndex != index)
                {
                    selectIndex = index;
                    SelectEventHandler?.Invoke(index);
                }
            }
        }

        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            itemList.ForEach(a =>
            {
                if (!a.IsSelect)
                {
                    a.Border.Background = new SolidColorBrush(Colors.Transparent);
                }
            });
        }

        private void ToggleStatus()
        {
            if (isExpand)
            {
                // The width is saved before zeroing so the expand branch can restore it; the two
                // margin columns are set back to the fixed 10 and 15 instead.
                colTitleWidth = colTitle.Width;
                colTitle.Width = new GridLength(0);
                colTitleLeft.Width = new GridLength(0);
                colImageLeft.Width = new GridLength(5);
                btnExpand.Source = new BitmapImage(new Uri("pack://application:,,,/Image/IconExpand.png"));
            }
            else
            {
                colTitle.Width = colTitleWidth;
                colTitleLeft.Width = new GridLength(10);
                colImageLeft.Width = new GridLength(15);
                btnExpand.Source = new BitmapImage(new Uri("pack://application:,,,/Image/IconCollapse.png"));
            }
            isExpand = !isExpand;
        }
    }
}
