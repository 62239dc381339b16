/*
 * User control that lists detected devices and opens the dialogs its view model asks for through
 * the notice interface. It tracks the device last checked or double-clicked, and a double-click
 * sends that device's serial number to the view model's open command. The dialog openers show
 * modal windows owned by the window given to the constructor. List updates are passed straight to
 * the device list control. Device forms are closed by matching window names on the UI thread.
 */
using PelriBex.Navitir.BaseUIV2;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Types;
using PelriBex.NaviTiR.Controls;
using PelriBex.NaviTiR.ViewModel.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using PelriBex.LanguageUtils;
using Microsoft.WindowsAPICodePack.Dialogs;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using NaviTiR.View.Device;
using Navitir.ViewModel.Device;
using PelriBex.Dependency;

namespace PelriBex.NaviTiR.View.Device {
    /// <summary>
    /// DeviceManagerForm.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceManagerForm : BaseUserControl, IDeviceAddIPNotice {
        DeviceManagerViewModel viewModel;
        private UCDevice selectUCDevice;

        public DeviceManagerForm(Window window) {
            InitializeComponent();
            this.viewModel = new DeviceManagerViewModel(this);
            this.DataContext = viewModel;
            this.PWindow = window;
            // PWindow and Tag both hold the owner window, and the Open methods read one or the
            // other as the dialog owner.
            this.Tag = window;
            // Checking a device makes it the current selection that SelectDevice and
            // OpenDeviceMain rely on.
            this.ucDeviceViewList.OnCheckedChangedEvent += (sender, e) => { selectUCDevice = sender as UCDevice; };
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e) {
            // The scroll area gets whatever height the header content leaves, so 600 minus 120
            // gives 480.
            scr.Height = ActualHeight - cvsContent.ActualHeight;
        }

        public DeviceManagerVO SelectDevice {
            get {
                // If nothing has been checked or double-clicked yet, there is no selection and
                // null is returned.
                if (selectUCDevice == null) return null;
                return new DeviceManagerVO() {
                    SerialNumber = selectUCDevice.SerialNumber,
                    Model = selectUCDevice.DeviceModel
                };
            }
        }

        private void DeviceControl_OnDoubleClickEvent(object sender, EventArgs e) {
            selectUCDevice = sender as UCDevice;
            viewModel.OpenDeviceCommand.Execute(selectUCDevice.SerialNumber);
        }

        public void LoadDeviceList(List<DeviceManagerVO> deviceList) {
            this.ucDeviceViewList.OnDoubleClickEvent += new EventHandler(DeviceControl_OnDoubleClickEvent);
            this.ucDeviceViewList.Load(deviceList);
        }

        public void ShowDeviceFormMessage(string message) => Execute.OnUIThread(() => { this.ShowInformation(message); });

        public void Close(DeviceFormVO deviceForm) {
            Execute.OnUIThread(() => {
                foreach (Window item in Application.Current.Windows) {
                    // Every open window whose ToString equals the form name is closed, so
                    // duplicate windows are all closed.
                    if (string.Equals(item.ToString(), deviceForm.FormName)) {
                        item.Close();
                    }
                }
            });
        }

        public void AddNewDevice(List<DeviceManagerVO> deviceList) {
            this.ucDeviceViewList.AddNewDevice(deviceList);
        }

        public void RemoveDisConnectDevice(List<DeviceManagerVO> deviceList) {
            this.ucDeviceViewList.RemoveDisConnectDevice(deviceList);
        }

        public void DeviceConnectStatusChanged(List<DeviceManagerVO> deviceList) {
            this.ucDeviceViewList.DeviceConnectStatusChanged(deviceList);
        }

        public void DeviceConnectTypeChanged(List<DeviceManagerVO> deviceList) {
            this.ucDeviceViewList.DeviceConnectTypeChanged(deviceList);
        }


        public void OpenAddIPForm() {
            var win = new AddIPForm();
            win.Owner = this.PWindow;
            // ShowDialog blocks until the dialog closes, so this method returns only after that.
            win.ShowDialog();
        }

        public void OpenSettingIPForm() {
            var win = new SettingIPForm();
            win.Owner = this.Tag as Window;
            win.ShowDialog();
        }

        public void OpenDeviceMain() {
            // This needs a current selection. The serial number is recorded, the device is looked
            // up by it, and the new window's name is registered before the blocking modal show.
            DeviceOpenFormManager.CurentOptionSerialNumber = selectUCDevice.SerialNumber;
            var f = new DeviceMain(new DeviceMainViewModel(DetectDeviceService.GetInstance().GetDevice(new DeviceID(selectUCDevice.SerialNumber))));
            DeviceOpenFormManager.AddForm(f.ToString());
            f.Owner = this.Tag as Window;
            f.ShowDialog();
        }

        public void OpenDeviceForm(DeviceController controller) {
            var f = new DeviceForm(controller);
            f.Owner = this.Tag as Window;
            f.ShowDialog();
        }

        public void OpenDeviceRowsForm(Func<IDeviceFormNotice, DeviceRowsViewModel> viewModel) {
            var f = new DeviceRowsForm(viewModel);
            f.Owner = this.Tag as Window;
            f.ShowDialog();
        }

        public void OpenDiagnosticLoggerForm() {
            var win = new DiagnosticLoggerForm();
            win.Owner = this.Tag as Window;
            win.ShowDialog();
        }
    }
}
