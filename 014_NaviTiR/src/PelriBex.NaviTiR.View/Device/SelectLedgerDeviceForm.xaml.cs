/*
 * Backs the window for choosing ledger points. The constructor builds the XAML controls, hands the
 * window to the view model as its notice target, binds the view model as data context and sets up
 * the grid. SelectTreeRoot lets the view model have the first top-level node selected and then run
 * its selection command on it; an empty tree does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using NORVAVAN.PdmIR.Application.Settings.ValObject;
using PelriBex.NaviTiR.ViewModel.Device;
using PelriBex.NaviTiR.View.Device;
using PelriBex.Navitir.BaseUIV2.GridView;
using PelriBex.NaviTiR.ViewModel.Device.Notice;

namespace PelriBex.NaviTiR.View.Device
{
    /// <summary>
    /// 选择台账点  - 巡检任务 或 任务路线
    /// </summary>
    public partial class SelectLedgerDeviceForm : BaseCustomWindow, IDeviceSelectPointNotice
    {
        private SelectLedgerDeviceViewModel viewModel;

        public SelectLedgerDeviceForm(SelectLedgerDeviceViewModel viewModel)
        {
            this.viewModel = viewModel;
            InitializeComponent();
            // Runs after InitializeComponent so named controls such as the tree already exist if
            // the view model calls back into the window.
            viewModel.BindView(this);
            this.DataContext = viewModel;
            GridViewInitial grid = new GridViewInitial(dataGridView);
        }
        public void SelectTreeRoot()
        {
            if (ledgerTree.Items.Count > 0)
            {
                TreeViewItem root = ledgerTree.ItemContainerGenerator.ContainerFromItem(ledgerTree.Items[0]) as TreeViewItem;
                root.IsSelected = true;
                viewModel.SelectedItemChangedCommand.Execute(ledgerTree.SelectedItem);
            }
        }
    }
}
