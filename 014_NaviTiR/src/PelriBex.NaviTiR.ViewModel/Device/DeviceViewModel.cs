/*
 * Backs the device window: it holds the device VO, offers load and refresh commands, and hosts
 * three tab view models for ledgers, tasks and daily inspections. Each tab gets its own
 * controller, created by DeviceController, and all tabs share the same notice object, so their
 * dialogs go through one view. Relase forwards to the three tabs.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using System;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Device
{
    /// <summary>
    /// 设备窗口：设备信息、刷新，及台账、任务、日常巡检三页
    /// </summary>
    public class DeviceViewModel : BaseViewModel, IDeviceViewModel
    {
        private DeviceController controller;
        private IDeviceFormNotice viewNotice;
        private DeviceVO deviceVO;
        /// <summary>
        /// The refresh button starts enabled until BtnRefreshEnabled is set.
        /// </summary>
        private bool btnRefreshEnabled = true;

        public DeviceViewModel(DeviceController controller, IDeviceFormNotice viewNotice)
        {
            this.controller = controller;
            // The controller is bound before the tabs are built from its factory methods.
            this.controller.BindView(this);
            this.viewNotice = viewNotice;
            LedgerViewModel = new DeviceLedgerImportViewModel(controller.CreateDeviceLedgerController(), viewNotice);
            TaskViewModel = new DeviceTaskImportViewModel(controller.CreateDeviceTaskController(), viewNotice);
            DailyViewModel = new DeviceDailyImportViewModel(controller.CreateDeviceDailyController(), viewNotice);
        }

        public DeviceLedgerImportViewModel LedgerViewModel { get; }

        public DeviceTaskImportViewModel TaskViewModel { get; }

        public DeviceDailyImportViewModel DailyViewModel { get; }

        public ICommand LoadCommand
        {
            get { return new DelegateCommand(obj => controller.LoadData()); }
        }

        public ICommand RefreshCommand
        {
            get { return new DelegateCommand(obj => controller.Referesh()); }
        }

        /// <summary>
        /// 窗口关闭时释放
        /// </summary>
        public void Relase()
        {
            // Tabs are released in order; an exception from one would skip the ones after it.
            LedgerViewModel.Relase();
            TaskViewModel.Relase();
            DailyViewModel.Relase();
        }

        public DeviceVO DeviceVO
        {
            get { return deviceVO; }
            set
            {
                deviceVO = value;
                OnPropertyChanged("DeviceVO");
            }
        }

        public bool BtnRefreshEnabled
        {
            get { return btnRefreshEnabled; }
            set
            {
                btnRefreshEnabled = value;
                OnPropertyChanged("BtnRefreshEnabled");
            }
        }

        public void ShowWaitForm(Action action)
        {
            // The wait form is titled with the device serial number, or null if no device VO has
            // been set yet.
            viewNotice.ShowWaitForm(action, deviceVO?.SerialNumber);
        }

        public void CloseForm(string serialNumber)
        {
            viewNotice.CloseWindow();
        }
    }
}
