/*
 * Hosts the add-ledger dialog, which pairs a ledger tree with a data grid and leaves the logic to
 * an AddLedgerViewModel. Through IAddLedgerNotice, the view model drives the window back: it
 * selects tree items, opens owned modal windows for devices, points and regions, and asks
 * yes/no/cancel questions. Tree selection changes reach the view model through
 * SelectedItemChangedCommand, which the selection methods here also run explicitly.
 */
using PelriBex.NaviTiR.ViewModel.Ledger;
using System;
using System.Windows;
using System.Windows.Controls;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.NaviTiR.Utils;
using PelriBex.NaviTiR.Base;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.NaviTiR.Controller.Ledger;
using PelriBex.NaviTiR.ViewModel.Ledger.Notice;
using PelriBex.NaviTiR.ViewModel.Shared;
using PelriBex.Navitir.BaseUIV2.GridView;
using PelriBex.Navitir.BaseUIV2.Controls;
using PelriBex.LanguageUtils;

namespace PelriBex.NaviTiR.View.Ledger
{
    /// <summary>
    /// AddLedgerForm.xaml 的交互逻辑
    /// </summary>
    public partial class AddLedgerForm : BaseCustomWindow, IAddLedgerNotice, IBaseNotice
    {
        private AddLedgerViewModel viewModel;


        public AddLedgerForm(LedgerDetailBaseController ledgerDetailBaseController)
        {
            this.InitializeComponent();
            this.EnableAutoResize = true;
            viewModel = new AddLedgerViewModel(ledgerDetailBaseController, this);
            this.Closing += viewModel.AddLedgerForm_Closing;
            this.DataContext = viewModel;

            // Neither helper instance is kept, so whatever they do to the tree and grid is set up
            // when they are constructed.
            new TreeViewSelection(this.ledgerTree);
            new GridViewInitial(this.dataGridView);

            this.Closed += MyWindow_Closed;
        }

        public bool ShowAddDeviceForm(DeviceBaseController controller)
        {
            var window = new AddDeviceForm(controller);
            window.Owner = this;
            return window.ShowDialog() == true;
        }
        public void SetSelectedTreeItem(LedgerTreeItemVO selectedItem)
        {
            // Hands the tree, the item to select and the view model's selection command to the
            // shared helper.
            LedgerTreeViewUtil.SetSelectedTreeItem(this.ledgerTree, selectedItem, viewModel.SelectedItemChangedCommand);
        }

        public void SelectTreeRoot()
        {
            if (this.ledgerTree.Items.Count > 0)
            {
                // ContainerFromItem returns null while the root's container has not been generated
                // yet, and in that case the call does nothing.
                var container = this.ledgerTree.ItemContainerGenerator.ContainerFromItem(this.ledgerTree.Items[0]) as TreeViewItem;
                if (container != null)
                {
                    container.IsSelected = true;
                    // Setting IsSelected is not relied on alone; the command is run with the
                    // tree's current selection so the view model is updated at once.
                    viewModel.SelectedItemChangedCommand.Execute(ledgerTree.SelectedItem);
                }
            }
        }

        public bool ShowAddTestPointForm(TestPointAddBaseController controller)
        {
            var window = new AddPointForm(controller);
            window.Owner = this;
            return window.ShowDialog() == true;
        }

        public bool ShowEditRegionForm(RegionEditController controller)
        {
            var window = new EditRegionForm(controller);
            window.Owner = this;
            return window.ShowDialog() == true;
        }

        public bool ShowEditTestPointNameForm(PointEditController controller)
        {
            var window = new EditPointForm(controller);
            window.Owner = this;
            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Set by the Closed handler so code holding this window can tell whether it has already
        /// closed.
        /// </summary>
        public bool IsClosed = false;
        private void MyWindow_Closed(object sender, System.EventArgs e)
        {
            IsClosed = true;
        }

        public EnumAsk AskOKCancel(string message)
        {
            // Yes maps to Yes and No maps to No. Any other result from the three-button box maps
            // to Cancel.
            var result = MessageBoxExt.ShowMessage(this.curentWindow, message, LanguageUtil.GetLanguageStr("ResAsking"), MessageBoxButtonType.YesNoCancel, MessageBoxIconType.Question);
            if (result == PelriBex.NaviTiR.Base.MessageBoxResult.Yes)
            {
                return EnumAsk.Yes;
            }
            else if (result == PelriBex.NaviTiR.Base.MessageBoxResult.No)
            {
                return EnumAsk.No;
            }
            else
            {
                return EnumAsk.Cancel;
            }
        }

    }
}
