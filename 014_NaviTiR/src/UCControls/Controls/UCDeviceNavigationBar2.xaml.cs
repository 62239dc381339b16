/*
 * A WPF user control that shows one device's model, serial number, device icon and connection-type
 * icon, and switches between an expanded and a collapsed layout. On Loaded it subscribes to
 * connection-type change events and records the starting column widths, margin and image size, so
 * that Expand can restore them after Collapse has shrunk them. A mouse-up on the expand button and
 * a double click on the item image both call ToggleStatus, which flips the isExpand flag.
 * SetDevice fills in the labels and icons, and later connection events find their device by the
 * serial number shown in the label.
 */
using PelriBex.Navitir.BaseUIV2.Controls;
using PelriBex.NaviTiR;
using PelriBex.NaviTiR.Controls;
using PelriBex.NaviTiR.Utils;
using PelriBex.EventBus;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

namespace PelriBex.NaviTiR
{
    /// <summary>
    /// UCDeviceNavigationBar2.xaml 的交互逻辑
    /// </summary>
    public partial class UCDeviceNavigationBar2 : UserControl
    {
        /// <summary>
        /// Raised with the image button's own sender and arguments when that button is clicked;
        /// nothing is raised if no handler is attached.
        /// </summary>
        public event EventHandler BtnClickEventHandler;
        private GridLength colTitleWidth;
        private GridLength colImageLeftWidth;
        private GridLength colTitleLeftWidth;
        private GridLength colTitleWidth2;
        private GridLength colImageLeftWidth2;
        private GridLength colTitleLeftWidth2;
        private Thickness gridItemMargin;
        private double imgDeviceWidth;

        private double imgDeviceHeight;



        /// <summary>
        /// Load adds the single item; Grid_MouseLeave walks this list to reset highlights.
        /// </summary>
        System.Collections.Generic.List<NaviBarItemModel2> itemList = new System.Collections.Generic.List<NaviBarItemModel2>();
        /// <summary>
        /// Counts image clicks inside the current 300 ms window; an even count means a double
        /// click.
        /// </summary>
        int times = 0;
        /// <summary>
        /// Starts true because the layout that Load records is treated as the expanded state.
        /// </summary>
        private bool isExpand = true;

        public UCDeviceNavigationBar2()
        {
            InitializeComponent();
            this.Loaded += UCNavigationBar_Loaded;
        }

        public void Relase()
        {
            // Removes the subscription made in the Loaded handler.
            EventBus.Current.Unsubscribe<NORVAVAN.PdmIR.Application.Device.ConnectTypeChangeDeviceEvent>(ConnectTypeChangeDeviceEventHandler);
        }

        void UCNavigationBar_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception from subscribing or from Load is swallowed, so the recorded sizes can
            // stay at their default values.
            try
            {
                EventBus.Current.Subscribe<NORVAVAN.PdmIR.Application.Device.ConnectTypeChangeDeviceEvent>(ConnectTypeChangeDeviceEventHandler);
                Load();
            }
            catch
            {

            }
        }

        private void ConnectTypeChangeDeviceEventHandler(NORVAVAN.PdmIR.Application.Device.ConnectTypeChangeDeviceEvent e)
        {
            // A null device list is ignored.
            if (e.DeviceList != null)
            {
                // The label and image are UI elements, so the lookup and icon update run on the UI
                // thread.
                Execute.OnUIThread(() =>
                {
                    var serialNumber = lblDeviceSerialNumber.Content.ToString();
                    // If the label shows "A1", the first device whose SerialNumber is "A1" is
                    // used; if none matches, the icon is left unchanged.
                    var dev = e.DeviceList.Find(a => a.SerialNumber == serialNumber);

                    if (dev != null)
                    {
                        this.imgConnectType.Source = DeviceUtil.GetConnectTypeIcon(dev.Type);
                    }
                });
            }
        }


        private void Load()
        {
            // These values must be recorded before any Collapse, since Expand copies them back.
            colTitleWidth = colTitle.Width;
            colImageLeftWidth = colImageLeft.Width;
            colTitleLeftWidth = colTitleLeft.Width;
            colTitleWidth2 = colTitle2.Width;
            colImageLeftWidth2 = colImageLeft.Width;
            colTitleLeftWidth2 = colTitleLeft2.Width;
            gridItemMargin = gridItem.Margin;
            imgDeviceWidth = imgDevice.Width;
            imgDeviceHeight = imgDevice.Height;

            // The only item starts selected, so Grid_MouseLeave leaves its border alone while
            // IsSelect stays true.
            itemList.Add(new NaviBarItemModel2() { Border = bdItem0, Border2 = bdLItem0, Image = imgItem0, ImageBtn = imageBtn, IsSelect = true });
            itemList.ForEach(item =>
            {
                item.Image.MouseDown += new MouseButtonEventHandler(Image_MouseDown);
            });

            btnExpand.MouseUp += BtnExpand_MouseUp;
            imageBtn.Click += ImageBtn_Click;
        }

        private void ImageBtn_Click(object sender, RoutedEventArgs e)
        {
            if (BtnClickEventHandler != null)
            {
                BtnClickEventHandler(sender, e);
            }
        }

        private void BtnExpand_MouseUp(object sender, MouseButtonEventArgs e)
        {
            ToggleStatus();
        }

        /// <summary>
        /// 设备图标点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Each mouse down starts a new 300 ms timer whose tick resets the count. First click:
            // times is 1 (odd), so nothing happens. A second click within 300 ms makes times 2
            // (even), which toggles the layout and resets the count. If the first timer fires
            // first, the second click counts as 1 again.
            times++;
            System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            timer.Tick += delegate (object s, EventArgs e1)
            {
                timer.IsEnabled = false;
                times = 0;
            };
            timer.IsEnabled = true;
            if (times % 2 == 0)
            {
                // Only the newest timer is stopped here; an older timer can still tick, but it
                // only sets times back to 0.
                timer.IsEnabled = false;
                times = 0;
                ToggleStatus();
            }
        }

        private void ToggleStatus()
        {
            // The flag is flipped after the layout change, so it always describes the state that
            // is currently shown.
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

        private void Collapse()
        {
            // The title columns are set to zero, the text is hidden, the device image shrinks to
            // 45x45, and the small item image takes over.
            colTitle.Width = new GridLength(0);
            colImageLeft.Width = new GridLength(5);
            colTitleLeft.Width = new GridLength(0);
            colTitle2.Width = new GridLength(0);
            gridItem.Margin = new Thickness(0, 0, 0, 0);
            colImageLeft2.Width = new GridLength(5);
            colTitleLeft2.Width = new GridLength(0);
            this.lblDeviceModel.Visibility = Visibility.Collapsed;
            this.spSerialNumber.Visibility = Visibility.Collapsed;
            imgDevice.Width = 45;
            imgDevice.Height = 45;
            imgConnectType.Visibility = Visibility.Collapsed;
            colLeft.Width = new GridLength(0);
            imgItem0.Visibility = Visibility.Visible;
            col1.Width = new GridLength(0);
            btnExpand.Source = new BitmapImage(new Uri("pack://application:,,,/Image/IconExpand.png"));
        }

        private void Expand()
        {
            // Most values come from the copies made in Load, but colLeft and col1 get fixed
            // widths.
            colTitle.Width = colTitleWidth;
            colImageLeft.Width = colImageLeftWidth;
            colTitleLeft.Width = colTitleLeftWidth;
            colTitle2.Width = colTitleWidth2;
            gridItem.Margin = gridItemMargin;
            colImageLeft2.Width = colImageLeftWidth2;
            colTitleLeft2.Width = colTitleLeftWidth2;
            this.lblDeviceModel.Visibility = Visibility.Visible;
            this.spSerialNumber.Visibility = Visibility.Visible;
            imgDevice.Width = imgDeviceWidth;
            imgDevice.Height = imgDeviceHeight;
            imgConnectType.Visibility = Visibility.Visible;
            colLeft.Width = new GridLength(1, GridUnitType.Star);
            imgItem0.Visibility = Visibility.Collapsed;
            col1.Width = new GridLength(5);
            btnExpand.Source = new BitmapImage(new Uri("pack://application:,,,/Image/IconCollapse.png"));
        }

        /// <summary>
        /// 当鼠标离开控件时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            // When the mouse leaves, the background is cleared on every item that is not selected.
            itemList.ForEach(a =>
            {
                if (!a.IsSelect)
                {
                    a.Border.Background = new SolidColorBrush(Colors.Transparent);
                }
            });
        }

        public void SetDevice(NORVAVAN.PdmIR.Application.Device.DTO.DeviceDTO deviceDTO)
        {
            this.lblDeviceModel.Content = deviceDTO.Model;
            // ConnectTypeChangeDeviceEventHandler later reads this label back as text to match
            // devices.
            this.lblDeviceSerialNumber.Content = deviceDTO.SerialNumber;
            this.imgDevice.Source = DeviceUtil.GetDeviceIcon(deviceDTO.DeviceType);
            this.imgConnectType.Source = DeviceUtil.GetConnectTypeIcon(deviceDTO.Type);
        }
    }
}
