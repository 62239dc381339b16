/*
 * Sits between a DeviceManagerController and the device selection view, which it reaches through
 * an IDeviceSelectNotice. The controller binds to this instance and drives the view by calling its
 * interface members: list setters, device add, remove and status changes, messages, and wait and
 * result forms. Most of these pass straight to the notice; a few add localized wording or map a
 * dialog result. Reads go the other way, with the checked devices taken from the notice.
 * LoadCommand and ImportCommand start the controller's load and import, and
 * ShowSelectLedgerDeviceForm creates and keeps a SelectLedgerDeviceViewModel that
 * GetSelectLedgerDeviceViewModel returns later.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using NaviTiR.ViewModel.Device.Model;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Device
{
    public class DeviceSelectViewModel : BaseViewModel, IDeviceManagerImportViewModel, IDeviceManagerViewModel
    {
        private DeviceManagerController controller;
        private IDeviceSelectNotice viewNotice;
        private string btnContent;
        private SelectLedgerDeviceViewModel selectLedgerDeviceViewModel;

        public DeviceSelectViewModel(DeviceManagerController controller, IDeviceSelectNotice viewNotice)
        {
            this.controller = controller;
            this.viewNotice = viewNotice;
            // Both fields are assigned before BindView, so any call the controller makes on this
            // instance finds viewNotice already set.
            this.controller.BindView(this);
        }
        
        public List<DeviceManagerVO> DeviceManagerList
        {
            set
            {
                // Write-only: the list is not stored here but passed straight to the view.
                viewNotice.LoadDeviceList(value);
            }
        }

        public List<DeviceManagerVO> DeviceManagerCheckedList
        {
            get
            {
                return viewNotice.DeviceManagerCheckedList;
            }
        }

        public DeviceManagerVO SelectDevice
        {
            get
            {
                // Returns the first checked device, or null when none is checked; if several are
                // checked, only index 0 is used.
                if (viewNotice.DeviceManagerCheckedList.Count > 0)
                {
                    return viewNotice.DeviceManagerCheckedList[0];
                }

                return null;
            }
        }
        
        public string BtnContent
        {
            get
            {
                return btnContent;
            }
            set
            {
                btnContent = value;
                OnPropertyChanged("BtnContent");
            }
        }

        public bool IsSingleChoice
        {
            set
            {
                // Single-choice mode is held by the view, not by this class.
                viewNotice.SetIsSingleChoce(value);
            }
        }

        public ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    controller.LoadData();
                });
            }
        }

        public ICommand ImportCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    controller.Import();
                });
            }
        }

        public void Close(DeviceFormVO deviceForm)
        {
            viewNotice.Close(deviceForm);
        }

        public void CloseForm()
        {
            viewNotice.CloseWindow();
        }

        public void AddNewDevice(List<DeviceManagerVO> deviceList)
        {
            viewNotice.AddNewDevice(deviceList);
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

        public void ShowDeviceImportResultForm(DeviceImportResultController controller)
        {
            viewNotice.ShowDeviceImportResultForm(controller);
        }

        public void ShowMessage(string message)
        {
            viewNotice.ShowInformation(message);
        }

        public void ShowErrorMessage(string message)
        {
            viewNotice.ShowError(message);
        }

        public void ShowWaitForm(Action action)
        {
            // The caption is localized here; the action and the fixed 260 argument are passed to
            // the notice unchanged.
            viewNotice.ShowWaitForm(action, LanguageUtil.GetLanguageStr("ResExportingToDevice"),260);
        }

        public void ShowSynDeviceLedgerForm(SynDeviceLedgerBaseController controller)
        {
            viewNotice.OpenSynDeviceLedgerForm(controller);
        }

      

        public bool ShowSelectLedgerDeviceForm(InspectionPointInfoDTO inspectionPointInfoDTO)
        {
            // Each call creates a new view model and stores it, replacing any earlier one.
            // GetSelectLedgerDeviceViewModel therefore returns the one from the latest call, or
            // null before any call.
            selectLedgerDeviceViewModel = new SelectLedgerDeviceViewModel(inspectionPointInfoDTO);
            return viewNotice.ShowSelectLedgerDeviceForm(selectLedgerDeviceViewModel);
        }

        public SelectLedgerDeviceViewModel GetSelectLedgerDeviceViewModel()
        {
            return selectLedgerDeviceViewModel;
        }

        public bool AskMessage(string message)
        {
            // Maps the Yes/No dialog to a bool: only Yes gives true, and No or any other result
            // gives false.
            if (viewNotice.ShowQuestion(message, MessageBoxButtonType.YesNo) == MessageBoxResult.Yes)
            {
                return true;
            }

            return false;
        }
    }
}
