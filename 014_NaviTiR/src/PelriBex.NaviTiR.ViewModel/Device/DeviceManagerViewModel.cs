/*
 * Sits between the device manager controller and the view notice. Most commands open other forms
 * through the notice, while the controller's callbacks (loaded lists, new devices, status and
 * connection-type changes, removals and messages) are passed on to the notice unchanged. It
 * implements IDeviceManagerViewModel directly rather than deriving from BaseViewModel, so it
 * raises no property-change notifications of its own.
 */
using System.Windows.Input;
using PelriBex.NaviTiR.Base;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using PelriBex.Navitir.Controller.VO.Device;
using System.Collections.Generic;

namespace PelriBex.NaviTiR.ViewModel.Device
{
    public class DeviceManagerViewModel : IDeviceManagerViewModel
    {
        private IDeviceAddIPNotice viewNotice;
        private DeviceManagerController controller;

        public DeviceManagerViewModel(IDeviceAddIPNotice viewNotice)
        {
            this.viewNotice = viewNotice;
            this.controller = new DeviceManagerController();
            // The controller is created without arguments and is bound to this instance straight
            // away, before any command can reach it.
            this.controller.BindView(this);
        }


        public ICommand LoadCommand => new DelegateCommand((obj) =>
        {
            controller.LoadData();
        });

        public ICommand ConnectCommand => new DelegateCommand((obj) =>
        {
            viewNotice.OpenAddIPForm();
        });

        public ICommand SettingIpCommand => new DelegateCommand((obj) =>
        {
            viewNotice.OpenSettingIPForm();
        });

        public ICommand ViewLogCommand => new DelegateCommand((obj) =>
        {
            viewNotice.OpenDiagnosticLoggerForm();
        });

        public ICommand OpenDeviceCommand => new DelegateCommand((obj) =>
        {
            // Opens the device main form only when the controller's Check passes; unlike
            // DeviceCommand, it does not look at the current selection.
            if (controller.Check())
            {
                viewNotice.OpenDeviceMain();
            }
        });

        public ICommand DeviceCommand => new DelegateCommand((obj) =>
        {
            // A null selection short-circuits the condition, so Check is only called when a device
            // is selected.
            if (viewNotice.SelectDevice != null && controller.Check())
            {
                viewNotice.OpenDeviceForm(controller.CreateDeviceController());
            }
        });

        public ICommand ImportLedgerCommand => new DelegateCommand((obj) =>
        {
            // Ledger and daily import share DeviceImportViewModel and differ only in the
            // controller factory passed to it, while task import uses its own view model.
            viewNotice.OpenDeviceRowsForm(n => new DeviceImportViewModel(n, v => new DeviceImportLedgerController(v)));
        });

        public ICommand ImportTaskCommand => new DelegateCommand((obj) =>
        {
            viewNotice.OpenDeviceRowsForm(n => new TaskImportManyViewModel(n));
        });

        public ICommand ImportDailyCommand => new DelegateCommand((obj) =>
        {
            viewNotice.OpenDeviceRowsForm(n => new DeviceImportViewModel(n, v => new DeviceImportDailyController(v)));
        });

        /// <summary>
        /// Write-only: assigning a list forwards it to the view. SelectDevice reads the view's
        /// selection again on every access.
        /// </summary>
        public List<DeviceManagerVO> DeviceManagerList { set => viewNotice.LoadDeviceList(value); }
        public DeviceManagerVO SelectDevice => viewNotice.SelectDevice;

        public void AddNewDevice(List<DeviceManagerVO> deviceList)
        {
            viewNotice.AddNewDevice(deviceList);
        }

        public void Close(DeviceFormVO deviceForm)
        {
            viewNotice.Close(deviceForm);
        }

        public void DeviceConnectStatusChanged(List<DeviceManagerVO> deviceList)
        {
            viewNotice.DeviceConnectStatusChanged(deviceList);
        }

        public void DeviceConnectTypeChanged(List<DeviceManagerVO> deviceList)
        {
            viewNotice.DeviceConnectTypeChanged(deviceList);
        }

        public void RemoveDisConnectDevice(List<DeviceManagerVO> deviceList)
        {
            viewNotice.RemoveDisConnectDevice(deviceList);
        }

        public void ShowDeviceFormMessage(string message)
        {
            viewNotice.ShowDeviceFormMessage(message);
        }

        public void ShowMessage(string message)
        {
            viewNotice.ShowInformation(message);
        }

        public void ShowErrorMessage(string message)
        {
            viewNotice.ShowError(message);
        }

        public bool AskMessage(string message)
        {
            // Returns true only for a Yes answer.
            if (viewNotice.ShowQuestion(message, MessageBoxButtonType.YesNo) == MessageBoxResult.Yes)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
