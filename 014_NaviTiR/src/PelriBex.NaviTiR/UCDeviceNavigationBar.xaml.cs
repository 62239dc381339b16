/*
 * Drives a collapsible side navigation bar that shows one device and two selectable items. On
 * Loaded it subscribes to connection-type change events on the shared event bus, records the
 * expanded layout sizes, and wires mouse handlers onto each item's border, side border, image and
 * label. Hovering highlights unselected items. A mouse-up on any part of an item selects it and
 * raises SelectEventHandler with the item's position. The expand button or a double press on an
 * item image switches between the recorded layout and a narrow one, while SetDevice fills the
 * device labels and icons and Relase removes the bus subscription.
 */
using NORVAVAN.PdmIR.Application.Device;
using NORVAVAN.PdmIR.Application.Device.DTO;
using PelriBex.NaviTiR.Controls;
using PelriBex.NaviTiR.Utils;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Input;

namespace PelriBex.NaviTiR
{
    /// <summary>
    /// UCDeviceNavigationBar.xaml 的交互逻辑
    /// </summary>
    public partial class UCDeviceNavigationBar : UserControl
    {
        /// <summary>
        /// Raised with the zero-based position of the newly selected item in itemList, and only
        /// when that position differs from the last one raised.
        /// </summary>
        public event SelectItemDelegate SelectEventHandler;
        /// <summary>
        /// Forwards imageBtn clicks with the original sender and arguments.
        /// </summary>
        public event EventHandler BtnClickEventHandler;

        /// <summary>
        /// Expanded widths captured in Load; Collapse overwrites the columns and Expand writes
        /// these values back.
        /// </summary>
        private GridLength colTitleWidth;
        private GridLength colImageLeftWidth;
        private GridLength colTitleLeftWidth;

        private GridLength colTitleWidth2;
        private GridLength colImageLeftWidth2;
        private GridLength colTitleLeftWidth2;

        private Thickness gridItemMargin;

        /// <summary>
        /// Filled in Load in display order, so an item's list position is the index passed to
        /// SelectEventHandler.
        /// </summary>
        private List<NaviBarItemModel> itemList = new List<NaviBarItemModel>();
        private bool isExpand = true;
        /// <summary>
        /// Starts at -1 so the first selection of any item, including the preselected item 0,
        /// raises SelectEventHandler.
        /// </summary>
        private int selectIndex = -1;

        private double imgDeviceWidth;
        private double imgDeviceHeight;

        public UCDeviceNavigationBar()
        {
            this.InitializeComponent();

            this.Loaded += UCNavigationBar_Loaded;
        }

        void UCNavigationBar_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Subscribed on Loaded rather than in the constructor; Relase is the matching
                // unsubscribe.
                PelriBex.EventBus.EventBusExtension.Subscribe<ConnectTypeChangeDeviceEvent>(PelriBex.EventBus.EventBus.Current, ConnectTypeChangeDeviceEventHandler);

                Load();
            }
            catch { }
        }

        private void ConnectTypeChangeDeviceEventHandler(ConnectTypeChangeDeviceEvent e)
        {
            if (e.DeviceList != null)
            {
                // Matches by the serial number SetDevice wrote into the label, so events that list
                // only other devices leave the icon unchanged.
                DeviceDTO deviceDTO = e.DeviceList.Find(a => a.SerialNumber == this.lblDeviceSerialNumber.Content.ToString());
 
                // Only the image update is posted through Execute.OnUIThread; the lookup above
                // runs on the calling thread.
                Execute.OnUIThread(() =>
                {
                    if (deviceDTO != null)
                    {
                        this.imgConnectType.Source = DeviceUtil.GetConnectTypeIcon(deviceDTO.Type);
                    }
                }, false);
            }
        }

        /// <summary>
        /// Counts image presses inside the current 300 ms window used by Image_MouseDown.
        /// </summary>
        private int times = 0;
        private void Load()
        {
            // Must run before any Collapse, since these are the values Expand restores.
            this.colTitleWidth = this.colTitle.Width;
            this.colImageLeftWidth = this.colImageLeft.Width;
            this.colTitleLeftWidth = this.colTitleLeft.Width;

            this.colTitleWidth2 = this.colTitle2.Width;
            this.colImageLeftWidth2 = this.colImageLeft.Width;
            this.colTitleLeftWidth2 = this.colTitleLeft2.Width;

            this.gridItemMargin = this.gridItem.Margin;

            imgDeviceWidth = this.imgDevice.Width;
            imgDeviceHeight = this.imgDevice.Height;

            // Only item 0 starts flagged as selected, which keeps hover colouring off it until
            // another item is picked.
            itemList.Add(new NaviBarItemModel() { Border = bdItem0, Border2 = bdLItem0, Image = imgItem0, Label = lblItem0, IsSelect = true });
            itemList.Add(new NaviBarItemModel() { Border = bdItem1, Border2 = bdLItem1, Image = imgItem1, Label = lblItem1});

            itemList.ForEach(item =>
            {
                item.Border.MouseMove += Border_MouseMove;
                item.Label.MouseMove += new MouseEventHandler(Label_MouseMove);
                // All four parts of an item route to Border_MouseUp, which maps the sender back to
                // its item through GetClickBorder.
                item.Border.MouseUp += new MouseButtonEventHandler(Border_MouseUp);
                item.Border2.MouseUp += new MouseButtonEventHandler(Border_MouseUp);
                item.Image.MouseUp += new MouseButtonEventHandler(Border_MouseUp);
                item.Label.MouseUp += new MouseButtonEventHandler(Border_MouseUp);

                item.Image.MouseDown += new MouseButtonEventHandler(Image_MouseDown);
            });

            this.btnExpand.MouseUp += new MouseButtonEventHandler(BtnExpand_MouseUp);
            this.imageBtn.Click += ImageBtn_Click;
        }

        private void ImageBtn_Click(object sender, RoutedEventArgs e)
        {
            if (BtnClickEventHandler != null)
            {
                BtnClickEventHandler(sender, e);
            }
        }

        public void Relase()
        {
            PelriBex.EventBus.EventBusExtension.Unsubscribe<ConnectTypeChangeDeviceEvent>(PelriBex.EventBus.EventBus.Current, ConnectTypeChangeDeviceEventHandler);
        }

        private void BtnExpand_MouseUp(object sender, MouseButtonEventArgs e)
        {
            ToggleStatus();
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Double-press detection: a first press sets times to 1 and starts a 300 ms timer that
            // resets it to 0; a second press before that tick makes times 2, which is even, so the
            // bar toggles and the count resets.
            times++;

            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 0, 0, 300);

            timer.Tick += (s, e1) =>
            {
                timer.IsEnabled = false;
                times = 0;
            };
            timer.IsEnabled = true;

            if (times % 2 == 0)
            {
                timer.IsEnabled = false;
                times = 0;

                ToggleStatus();
            }
        }

        private void ToggleStatus()
        {
            // isExpand is flipped only after the layout change, so it describes the layout
            // currently shown.
            if (isExpand)
            {
                Collapse();

                isExpand = false;
            }
            else
            {
                Expand();

                isExpand = true;
            }
        }

        private void Border_MouseMove(object sender, MouseEventArgs e)
        {
            Border bd = sender as Border;

            // Items are found by element Name, so each border name must be unique within itemList.
            NaviBarItemModel item = itemList.Find(a => a.Border.Name == bd.Name);

            SetBgColor(item);
        }

        private void Label_MouseMove(object sender, MouseEventArgs e)
        {
            Label lbl = sender as Label;

            NaviBarItemModel item = itemList.Find(a => a.Label.Name == lbl.Name);

            SetBgColor(item);
        }

        private void SetBgColor(NaviBarItemModel item)
        {
            itemList.ForEach(a =>
            {
                // The selected item keeps its selection colour; only unselected items switch
                // between the hover colour and transparent.
                if (!a.IsSelect)
                {
                    if (string.Equals(a.Border.Name, item.Border.Name))
                    {
                        a.Border.Background = ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor2");
                    }
                    else
                    {
                        a.Border.Background = new SolidColorBrush(Colors.Transparent);
                    }
                }
            });
        }

        private void Border_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Null if the sender's name matches no part of any item.
            Border bd = GetClickBorder(sender);

            bd.Background = ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor13");

            int index = 0;
            itemList.ForEach(a =>
            {
                // For example, clicking lblItem1 maps to bdItem1, so index 1 is marked selected
                // and, if selectIndex was 0, the handler receives 1 while item 0 is cleared to
                // transparent.
                if (string.Equals(a.Border.Name, bd.Name))
                {
                    a.IsSelect = true;
                    a.Border2.Background = new SolidColorBrush(Colors.Red);

                    // When no handler is attached, selectIndex is not updated, so a later
                    // subscriber still receives the next selection.
                    if (SelectEventHandler != null && selectIndex != index)
                    {
                        selectIndex = index;
                        SelectEventHandler(index);
                    }
                }
                else
                {
                    a.IsSelect = false;
                    a.Border.Background = new SolidColorBrush(Colors.Transparent);
                    a.Border2.Background = new SolidColorBrush(Colors.Transparent);
                }

                index++;
            });
        }

        private Border GetClickBorder(object sender)
        {
            // Compares against all four parts of each item; the first item with a matching name
            // wins.
            string name = (sender as FrameworkElement).Name;

            foreach (var item in itemList)
            {
                if (name == item.Border.Name ||
                    name == item.Border2.Name ||
                    name == item.Image.Name ||
                    name == item.Label.Name)
                {
                    return item.Border;
                }
            }

            return null;
        }

        private void Collapse()
        {
            // Zero-width title and spacing columns plus a 5-pixel image gutter leave only the
            // icons visible.
            this.colTitle.Width = new GridLength(0);
            this.colImageLeft.Width = new GridLength(5);
            this.colTitleLeft.Width = new GridLength(0);

            this.colTitle2.Width = new GridLength(0);
            this.gridItem.Margin = new Thickness(0);
            this.colImageLeft2.Width = new GridLength(5);
            this.colTitleLeft2.Width = new GridLength(0);

            this.lblDeviceModel.Visibility = Visibility.Collapsed;
            this.spSerialNumber.Visibility = Visibility.Collapsed;

            // Fixed 45 by 45 size in the collapsed layout; Expand restores the size captured in
            // Load.
            this.imgDevice.Width = 45;
            this.imgDevice.Height = 45;

            this.imgConnectType.Visibility = Visibility.Collapsed;

            this.colLeft.Width = new GridLength(0);
            // The button icon shows the action the next press will perform.
            this.btnExpand.Source = new BitmapImage(new Uri("pack://application:,,,/Image/IconExpand.png", UriKind.Absolute));
        }

        private void Expand()
        {
            this.colTitle.Width = colTitleWidth;
            this.colImageLeft.Width = colImageLeftWidth;
            this.colTitleLeft.Width = colTitleLeftWidth;

            this.colTitle2.Width = colTitleWidth2;
            this.gridItem.Margin = gridItemMargin;
            this.colImageLeft2.Width = colImageLeftWidth2;
            this.colTitleLeft2.Width = colTitleLeftWidth2;

            this.lblDeviceModel.Visibility = Visibility.Visible;
            this.spSerialNumber.Visibility = Visibility.Visible;

            this.imgDevice.Width = imgDeviceWidth;
            this.imgDevice.Height = imgDeviceHeight;

            this.imgConnectType.Visibility = Visibility.Visible;

            // colLeft is restored as one star rather than from a captured value.
            this.colLeft.Width = new GridLength(1, GridUnitType.Star);
            this.btnExpand.Source = new BitmapImage(new Uri("pack://application:,,,/Image/IconCollapse.png", UriKind.Absolute));
        }

        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            // Clears hover highlight left by SetBgColor when the pointer leaves, without touching
            // the selected item.
            itemList.ForEach(a =>
            {
                if (!a.IsSelect)
                {
                    a.Border.Background = new SolidColorBrush(Colors.Transparent);
                }

            });
        }

        public void SetDevice(DeviceDTO deviceDTO)
        {
            // The serial number set here is what ConnectTypeChangeDeviceEventHandler matches
            // against; both icons come from DeviceUtil, by device type and by connection type.
            this.lblDeviceModel.Content = deviceDTO.Model;
            this.lblDeviceSerialNumber.Content = deviceDTO.SerialNumber;
            this.imgDevice.Source = DeviceUtil.GetDeviceIcon(deviceDTO.DeviceType);
            this.imgConnectType.Source = DeviceUtil.GetConnectTypeIcon(deviceDTO.Type);
        }
    }
}
