/*
 * Window for choosing devices from the detected list, with the OK button enabled only while at
 * least one device is checked. The checked devices are read back as value objects for the view
 * model. The view model pushes list updates, messages and requests for further modal dialogs
 * through the notice interface. Ledger selection reports whether its dialog was confirmed, and a
 * flag switches the list to single selection.
 */
using PelriBex.Navitir.BaseUIV2;
using PelriBex.Navitir.Controller.Device;
using PelriBex.NaviTiR.ViewModel.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using PelriBex.Navitir.Controller.VO.Device;

namespace PelriBex.NaviTiR.View.Device
{
    /// <summary>
    /// SelectDeviceForm.xaml 的交互逻辑
    /// </summary>
    public partial class SelectDeviceForm : BaseCustomWindow,IDeviceSelectNotice
    {

        public SelectDeviceForm(DeviceManagerController controller)
        {
            InitializeComponent();

            this.EnableAutoResize = true;
            this.DataContext = new DeviceSelectViewModel(controller, this);

            // Every check change re-evaluates whether OK is enabled.
            this.ucDeviceViewList.OnCheckedChangedEvent += UcDeviceViewList_OnCheckedChangedEvent;
        }

        private void UcDeviceViewList_OnCheckedChangedEvent(object sender, EventArgs e)
        {
            SetCtlStatus();
        }

        /// <summary>
        /// 选中的设备列表
        /// </summary>
        public List<DeviceManagerVO> DeviceManagerCheckedList
        {
            get
            {
                List<DeviceManagerVO> selectDevice = new List<DeviceManagerVO>();
                // Reading the list control goes through Execute.OnUIThread, and the result list is
                // filled inside that callback.
                Execute.OnUIThread(() =>
                {
                    ucDeviceViewList.GetCheckedDeviceList().ForEach(ucDevice =>
                    {
                        // The model comes from the model label's tooltip text rather than from a
                        // property of the device control.
                        selectDevice.Add(new DeviceManagerVO() { SerialNumber = ucDevice.SerialNumber, Model = ucDevice.lblModel.ToolTip.ToString() });
                    });
                });
                return selectDevice;
            }
        }

        private void SetCtlStatus()
        {
            // Zero checked devices disable OK, and one or more enable it.
            if (ucDeviceViewList.GetCheckedDeviceList().Count > 0)
            {
                btnOK.IsEnabled = true;
            }
            else
            {
                btnOK.IsEnabled = false;
            }
        }

     

        /// <summary>
        /// 加载设备列表
        /// </summary>
        /// <param name="deviceList"></param>
        public void LoadDeviceList(List<DeviceManagerVO> deviceList)
        {
            this.ucDeviceViewList.Load(deviceList);
            // Loading replaces the list contents, so the OK state is recomputed afterwards.
            SetCtlStatus();
        }

        /// <summary>
        /// 显示设备配置的消息
        /// </summary>
        /// <param name="message"></param>
        public void ShowDeviceFormMessage(string message) => Execute.OnUIThread(() => { this.ShowInformation(message); });

        /// <summary>
        /// 关闭设备对应的窗口
        /// </summary>
        /// <param name="deviceForm"></param>
        public void Close(DeviceFormVO deviceForm)
        {
            Execute.OnUIThread(() =>
            {
                foreach (Window win in Application.Current.Windows)
                {
                    // Every open window whose ToString equals the form name is closed.
                    if (string.Equals(win.ToString(), deviceForm.FormName))
                    {
                        win.Close();
                    }
                }
            });
        }
        
        /// <summary>
        /// 添加新搜索到的设备
        /// </summary>
        /// <param name="deviceList"></param>
        public void AddNewDevice(List<DeviceManagerVO> deviceList)
        {
            this.ucDeviceViewList.AddNewDevice(deviceList);
        }

        /// <summary>
        /// 删除掉线的设备
        /// </summary>
        /// <param name="deviceList"></param>
        public void RemoveDisConnectDevice(List<DeviceManagerVO> deviceList)
        {
            this.ucDeviceViewList.RemoveDisConnectDevice(deviceList);
        }

        /// <summary>
        /// 设备连接状态改变
        /// </summary>
        /// <param name="deviceList"></param>
        public void DeviceConnectStatusChanged(List<DeviceManagerVO> deviceList)
        {
            this.ucDeviceViewList.DeviceConnectStatusChanged(deviceList);
        }

        /// <summary>
        /// 设备连接方式改变
        /// </summary>
        /// <param name="deviceList"></param>
        public void DeviceConnectTypeChanged(List<DeviceManagerVO> deviceList)
        {
            this.ucDeviceViewList.DeviceConnectTypeChanged(deviceList);
        }

        public void ShowDeviceImportResultForm(DeviceImportResultController controller)
        {
            var win = new DeviceImportResultForm(controller);
            // The owner comes from Tag; if Tag holds no Window, the cast yields null and the
            // dialog has no owner.
            win.Owner = this.Tag as Window;
            win.ShowDialog();
        }

        public bool ShowSelectLedgerDeviceForm(SelectLedgerDeviceViewModel viewModel)
        {
            bool success = false;
            Execute.OnUIThread(() =>
            {
                var win = new SelectLedgerDeviceForm(viewModel);
                win.Owner = this.Tag as Window;
                // ShowDialog returns a nullable bool, and only an explicit true counts as success,
                // so a cancelled or closed dialog gives false.
                success = win.ShowDialog() == true;
            });
            return success;
        }

        public void OpenSynDeviceLedgerForm(SynDeviceLedgerBaseController controller)
        {
            // Opens the second ledger sync form modally, using the controller the view model
            // supplies.
            var win = new SynDeviceLedgerForm2(controller);
            win.Owner = this.Tag as Window;
            win.ShowDialog();

        }

        public void SetIsSingleChoce(bool check)
        {
            // Passed straight to the list control, which decides how single checking behaves.
            this.ucDeviceViewList.IsSingleChecked = check;
        }
    }
}
