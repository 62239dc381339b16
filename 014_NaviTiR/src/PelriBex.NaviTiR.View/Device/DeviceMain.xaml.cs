/*
 * Window for a single device, with a navigation bar on the side that selects which form fills the
 * content grid. The window sizes that form to the space left beside the bar. On load it binds the
 * view model to the window, loads it, then shows the overview form. The bar's button click runs
 * the overview view model's sync command. Closing releases the bar and removes the window's name
 * from the view model.
 */
using NaviTiR.View.Device;
using PelriBex.NaviTiR.ViewModel.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using NORVAVAN.PdmIR.Application.Device.DTO;
using System;
using System.Windows;
using System.Windows.Controls;
using Navitir.ViewModel.Device;
using PelriBex.Dependency;

namespace PelriBex.NaviTiR.View.Device {
    /// <summary>
    /// DeviceMain.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceMain : BaseCustomWindow, IDeviceMainNotice {
        private UserControl form = null;
        private DeviceMainViewModel viewModel;
        private DeviceOverviewMainViewModel viewModel2;
        public DeviceMain(DeviceMainViewModel viewModel) {
            InitializeComponent();
            this.viewModel = viewModel;
            this.EnableAutoResize = true;
            this.DataContext = viewModel;
            this.ucNavigatBar.BtnClickEventHandler += UcNavigatBar_BtnClickEventHandler;
            this.ucNavigatBar.SelectEventHandler += ShowForm;
            this.Closed += DeviceMain_Closed;
        }

        private void DeviceMain_Closed(object sender, EventArgs e) {
            this.ucNavigatBar.Relase();
        }

        private void UcNavigatBar_BtnClickEventHandler(object sender, EventArgs e) {
            viewModel2.SynCommond.Execute(null);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            viewModel.BindView(this);
            viewModel.Load();
            this.ShowForm();
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e) {
            resize();
        }

        private void resize() {
            // The form gets the window width minus the bar width, and a maximized window takes off
            // another 14, so a 1200-wide window with a 200-wide bar gives 986.
            var width = this.ActualWidth - this.ucNavigatBar.ActualWidth;
            if (this.WindowState == System.Windows.WindowState.Maximized) {
                width -= 14;
            }
            // Sizing waits until ShowForm has created a form and the grid exists; before that the
            // computed width is discarded.
            if (this.form != null && this.gdControl != null) {
                this.form.Width = width;
                this.gdControl.Width = this.form.Width;
                this.form.Height = this.dp.ActualHeight + 4;
            }
        }

        private void ucNavigatBar_SizeChanged(object sender, SizeChangedEventArgs e) {
            resize();
        }

        private void ShowForm(int index = 0) {
            // Index 0 builds the overview and keeps its view model for the sync button, and index
            // 1 builds the ledger form. Any other index leaves the current form in place and just
            // re-adds it.
            if (0 == index) {
                this.viewModel2 = viewModel.CreateDeviceOverviewMainViewModel();
                this.form = new DeviceOverviewMainForm(viewModel2, this);
                this.form.Tag = this;
            } else if (1 == index) {

                this.form = new DeviceLedgerForm(viewModel.CreateDeviceLedgerViewModell(), this);
                this.form.Tag = this;
            }
            // The grid holds only the active form, so the previous one is removed before the new
            // one is added and sized.
            this.gdControl.Children.Clear();
            this.gdControl.Children.Add(this.form);
            resize();
        }

        public void BindDevice(DeviceDTO deviceDTO) {
            this.ucNavigatBar.SetDevice(deviceDTO);
        }

        private void BaseCustomWindow_Closed(object sender, EventArgs e) {
            // The key is the window's ToString, the same string DeviceManagerForm.OpenDeviceMain
            // registers when it opens this window.
            viewModel.RemoveForm(this.ToString());
        }
    }
}
