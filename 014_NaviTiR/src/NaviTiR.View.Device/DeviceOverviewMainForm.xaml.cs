/*
 * Hosts the device overview grid and tree picker and answers the notice calls its view model makes
 * back to the view. The constructor binds the view model to this control and keeps the host window
 * in PWindow. Tree selections go to the view model's command, and the view model in turn asks this
 * control to open inspect-data, daily-sync and ledger-device dialogs or to select the first grid
 * row.
 */
using PelriBex.Navitir.Controller;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Types;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.View.Device;
using PelriBex.NaviTiR.ViewModel.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using Navitir.ViewModel.Device;
using NaviTiR.View.Overview;
using System;
using System.Windows;
using System.Windows.Controls;

namespace NaviTiR.View.Device
{
    /// <summary>
    /// DeviceOverviewMainForm.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceOverviewMainForm : PelriBex.NaviTiR.BaseUserControl, IDeviceOverviewMainNotice
    {
        private DeviceOverviewMainViewModel viewModel;

        public DeviceOverviewMainForm(DeviceOverviewMainViewModel viewModel, Window window)
        {
            // Must run first: it creates the named controls (dataGridView, comboBoxTree) that the
            // following lines use.
            this.InitializeComponent();

            this.viewModel = viewModel;
            // Registers this control as the target of the view model's notice calls before the
            // view model becomes the DataContext.
            viewModel.BindView(this);
            // The host window is later used as the owner of the daily-sync dialog, and as the
            // owner of message boxes and wait forms through the base class.
            this.PWindow = window;

            this.DataContext = viewModel;
            new PelriBex.Navitir.BaseUIV2.GridView.GridViewInitial(this.dataGridView);
            this.comboBoxTree.OnSelectedItemEvent += new System.EventHandler(this.ComboBoxTree_OnSelectedItemEvent);
        }

        void ComboBoxTree_OnSelectedItemEvent(object sender, EventArgs e)
        {
            // The event is declared with plain EventArgs, so the argument is cast through object
            // to TreeSelectParm to reach the selected tree item.
            PelriBex.Navitir.BaseUIV2.Controls.TreeItemModel selectItem = ((PelriBex.Navitir.BaseUIV2.Controls.TreeSelectParm)(object)e).TreeItemModel;
            viewModel.SelectedItemChangedCommand.Execute(selectItem);
        }

        public void OpenInspectDataForm(PelriBex.NaviTiR.Overview.DeviceInspectTargetController controller)
        {
            Window window = new NaviTiR.View.Overview.InspectDataForm(controller);
            // The owner comes from Tag, not from PWindow as in OpenSynDailyForm.
            window.Owner = this.Tag as Window;
            window.ShowDialog();
        }

        public void OpenSynDailyForm(SynDeviceDailyBaseController controller)
        {
            Window form = new SynInspectDataForm(controller);
            form.Owner = this.PWindow;
            form.ShowDialog();
        }

        public void SelectGrid()
        {
            PelriBex.NaviTiR.Execute.OnUIThread(() =>
            {
                // An empty grid leaves the selection unchanged; otherwise row 0 becomes the
                // selected item.
                if (this.dataGridView.Items.Count > 0)
                {
                    this.dataGridView.SelectedItem = this.dataGridView.Items[0];
                }
            });
        }

        public bool ShowSelectLedgerDeviceForm(PelriBex.NaviTiR.ViewModel.Device.SelectLedgerDeviceViewModel viewModel)
        {
            bool success = false;
            PelriBex.NaviTiR.Execute.OnUIThread(() =>
            {
                SelectLedgerDeviceForm window = new SelectLedgerDeviceForm(viewModel);
                window.Owner = this.Tag as Window;
                // True only when the dialog returns true; a false or null result gives false. The
                // method returns whatever the delegate has set by the time OnUIThread returns.
                success = window.ShowDialog() == true;
            });
            return success;
        }
    }
}
