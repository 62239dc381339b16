/*
 * Lays out device tiles in pnlDevice, each a fixed-size Border wrapping a UCDevice, and keeps them
 * in step with lists of DeviceManagerVO from callers. Devices are matched to tiles only by serial
 * number. This lets the public methods add missing devices, drop disconnected or disabled ones,
 * and refresh status or connection icons in place. Each public update wraps its work in
 * Execute.OnUIThread. The btnEmpty placeholder is shown when the panel holds no tile. Check
 * changes from tiles pass through one handler, which enforces single selection when
 * IsSingleChecked is set and then re-raises the event.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.NaviTiR.Utils;
using PelriBex.Navitir.Controller.VO.Main;
using NORVAVAN.PdmIR.Application.Device.ValObject;

namespace PelriBex.NaviTiR.Controls
{
    /// <summary>
    /// UCDeviceViewList.xaml 的交互逻辑
    /// </summary>
    public partial class UCDeviceViewList : UserControl
    {
        public event EventHandler OnCheckedChangedEvent;
        public event EventHandler OnDoubleClickEvent;

        /// <summary>
        /// Read only when a tile is created, so changing it later does not affect tiles already
        /// shown.
        /// </summary>
        public bool IsCheckedVisibility { get; set; }
        /// <summary>
        /// 单选
        /// </summary>
        public bool IsSingleChecked { get; set; }

        public UCDeviceViewList()
        {
            InitializeComponent();
        }


        #region 公共方法

        /// <summary>
        /// 装载设备
        /// </summary>
        public void Load(List<DeviceManagerVO> deviceList)
        {
            Execute.OnUIThread(() =>
            {
                // Rebuilds from scratch: the placeholder is shown first and the first AddDevice
                // hides it, so an empty list leaves it visible. Unlike AddNewDevice, no duplicate
                // check is made, so repeated serials become separate tiles.
                pnlDevice.Children.Clear();
                btnEmpty.Visibility = Visibility.Visible;
                deviceList.ForEach(d => { AddDevice(d); });
            });
        }

        /// <summary>
        /// 添加新连接的设备
        /// </summary>
        public void AddNewDevice(List<DeviceManagerVO> deviceList)
        {
            Execute.OnUIThread(() =>
            {
                foreach (DeviceManagerVO device in deviceList)
                {
                    // Only serials not yet on the panel are added; existing tiles keep their
                    // current state.
                    if (this.GetDeviceCtl(device) == null)
                    {
                        //新设备
                        this.AddDevice(device);
                    }
                }
            });
        }

        /// <summary>
        /// 删除断开连接的设备
        /// </summary>
        public void RemoveDisConnectDevice(List<DeviceManagerVO> deviceList)
        {
            Execute.OnUIThread(() =>
            {
                foreach (DeviceManagerVO device in deviceList)
                {
                    UCDevice deviceCtl = this.GetDeviceCtl(device);
                    if (deviceCtl != null)
                    {
                        //从已连接设备列表中移除设备
                        this.RemoveDevice(deviceCtl);
                    }
                }
            });
        }

        /// <summary>
        /// 设备连接状态变更
        /// </summary>
        public void DeviceConnectStatusChanged(List<DeviceManagerVO> deviceList)
        {
            Execute.OnUIThread(() =>
            {
                foreach (DeviceManagerVO device in deviceList)
                {
                    UCDevice deviceCtl = GetDeviceCtl(device);
                    if (deviceCtl != null)
                    {
                        // A disabled device loses its tile, and any other status refreshes the
                        // tile. Devices with no tile are ignored here, not added.
                        if (device.DeviceStatus == DeviceStatus.Disable)
                        {
                            //设备被禁用
                            this.RemoveDevice(deviceCtl);
                        }
                        else
                        {
                            this.SetDeviceStatus(device, deviceCtl);
                        }
                    }
                }
            });
        }

        public void DeviceConnectTypeChanged(List<DeviceManagerVO> deviceList)
        {
            Execute.OnUIThread(() =>
            {
                foreach (DeviceManagerVO device in deviceList)
                {
                    UCDevice deviceCtl = GetDeviceCtl(device);
                    if (deviceCtl != null)
                    {
                        // Only the connection icon is refreshed; the model, serial and status stay
                        // as they are.
                        deviceCtl.ConnectTypeIcon = DeviceUtil.GetConnectTypeIcon(device.ConnectType);
                    }
                }
            });
        }
        #endregion

        #region 私有方法

        /// <summary>
        /// 添加设备
        /// </summary>
        private void AddDevice(DeviceManagerVO deviceInfo)
        {
            // Each tile is 165 by 155 with rounded corners and a 15-unit gap on its left and
            // bottom, so the spacing between tiles comes from these margins.
            Border brdItem = new Border();
            brdItem.CornerRadius = new CornerRadius(6);
            brdItem.Width = 165;
            brdItem.Height = 155;
            brdItem.Margin = new Thickness(15, 0, 0, 15);
            brdItem.Background = ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor13");

            UCDevice deviceCtl = new UCDevice();
            // Adds the list's current OnDoubleClickEvent subscribers to the tile. Handlers
            // attached to the list after this tile is created are not forwarded to it, so
            // subscribe before loading.
            deviceCtl.OnDoubleClickEvent += this.OnDoubleClickEvent;

            deviceCtl.DeviceModel = deviceInfo.Model;
            deviceCtl.SerialNumber = deviceInfo.SerialNumber;
            deviceCtl.DeviceIcon = DeviceUtil.GetDeviceIcon(deviceInfo.ViewType);
            deviceCtl.ConnectTypeIcon = DeviceUtil.GetConnectTypeIcon(deviceInfo.ConnectType);
            // New tiles start with the valid marker hidden, and the check box follows
            // IsCheckedVisibility as it is at this moment.
            deviceCtl.DeviceValid = false;
            deviceCtl.CheckBoxVisible = this.IsCheckedVisibility;
            deviceCtl.OnCheckedChangedEvent += DeviceControl_OnCheckedChangedEvent;

            brdItem.Child = deviceCtl;

            //设置设备状态
            this.SetDeviceStatus(deviceInfo, deviceCtl);

            //添加设备
            pnlDevice.Children.Add(brdItem);

            //隐藏添加按钮
            btnEmpty.Visibility = Visibility.Collapsed;
        }

        private void DeviceControl_OnCheckedChangedEvent(object sender, EventArgs e)
        {
            // The sender tile has already toggled itself, so in single mode every other tile is
            // unchecked. Clicking the one checked tile therefore leaves nothing checked.
            if (this.IsSingleChecked)
            {
                var devices = this.GetDeviceList();
                var currentdevice = sender as UCDevice;
                devices.ForEach(device =>
                {
                    if (currentdevice != device)
                    {
                        device.IsChecked = false;
                    }
                });
            }
            if (this.OnCheckedChangedEvent != null)
            {
                // Re-raised with the tile as sender and read at raise time, so late subscribers
                // still receive it.
                this.OnCheckedChangedEvent(sender, e);
            }
        }

        /// <summary>
        /// 删除设备
        /// </summary>
        private void RemoveDevice(UCDevice deviceControl)
        {
            // Removes the wrapping Border, which is the tile's parent, then shows the placeholder
            // only if no tile remains.
            pnlDevice.Children.Remove(deviceControl.Parent as UIElement);
            if (pnlDevice.Children.Count > 0)
            {
                btnEmpty.Visibility = Visibility.Collapsed;
            }
            else
            {
                btnEmpty.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 设置设备状态
        /// </summary>
        private void SetDeviceStatus(DeviceManagerVO deviceInfo, UCDevice deviceControl)
        {
            // Connecting starts the loading state. Connected calls HideImage, which only stops
            // loading. VersionNoMatching and ConnectError show the status image with its existing
            // source and stop loading. Any other status leaves the tile unchanged.
            if (deviceInfo.DeviceStatus == DeviceStatus.Connecting)
            {
                deviceControl.Start();

            }
            else if (deviceInfo.DeviceStatus == DeviceStatus.Connected)
            {
                deviceControl.HideImage();
            }
            else if (deviceInfo.DeviceStatus == DeviceStatus.VersionNoMatching || deviceInfo.DeviceStatus == DeviceStatus.ConnectError)
            {
                deviceControl.SetImage();
                deviceControl.Stop();
            }
        }

        private UCDevice GetDeviceCtl(DeviceManagerVO deviceManagerVO)
        {
            // Scans the panel in order and returns the first tile whose full SerialNumber equals
            // the device's; null means the device is not on the panel.
            for (int num = 0; num < pnlDevice.Children.Count; num++)
            {
                Border brdItem = pnlDevice.Children[num] as Border;
                UCDevice deivceCtl = brdItem.Child as UCDevice;
                //通过序列号判断设备是否已存在设备列表
                if (deivceCtl != null && deivceCtl.SerialNumber == deviceManagerVO.SerialNumber)
                {
                    return deivceCtl;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取所有设备列表
        /// </summary>
        private List<UCDevice> GetDeviceList()
        {
            List<UCDevice> deviceList = new List<UCDevice>();
            for (int num = 0; num < pnlDevice.Children.Count; num++)
            {
                Border brdItem = pnlDevice.Children[num] as Border;
                UCDevice deviceCtl = brdItem.Child as UCDevice;
                if (deviceCtl != null)
                {
                    deviceList.Add(deviceCtl);
                }
            }
            return deviceList;
        }

        /// <summary>
        /// Returns the checked tiles in panel order, or an empty list when none are checked.
        /// </summary>
        public List<UCDevice> GetCheckedDeviceList()
        {
            List<UCDevice> deviceList = new List<UCDevice>();
            for (int num = 0; num < pnlDevice.Children.Count; num++)
            {
                Border brdItem = pnlDevice.Children[num] as Border;
                UCDevice deviceCtl = brdItem.Child as UCDevice;
                if (deviceCtl != null && deviceCtl.IsChecked)
                {
                    deviceList.Add(deviceCtl);
                }
            }
            return deviceList;
        }

        #endregion
    }
}
