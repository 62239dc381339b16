/*
 * Main device management control: a ledger tree with a context menu and a device grid, bound to a
 * DeviceMainViewModel that takes this control as its notice target. Storing the host window in Tag
 * makes each dialog opened here a modal child of that window. The tree-selection helper's
 * right-click callback decides whether the menu appears and which move items it shows.
 */
using PelriBex.NaviTiR.Controller.Ledger;
using PelriBex.NaviTiR.Utils;
using PelriBex.NaviTiR.View.Device;
using PelriBex.NaviTiR.ViewModel.Ledger;
using PelriBex.NaviTiR.ViewModel.Ledger.Notice;
using PelriBex.NaviTiR.ViewModel.Shared;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.BaseUIV2.GridView;
using System.Windows;
using System.Windows.Controls;

namespace PelriBex.NaviTiR.View.Ledger
{
    /// <summary>
    /// DeviceMainForm.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceMainForm : BaseUserControl, IDeviceMainNotice
    {
        private DeviceMainViewModel vm;

        public DeviceMainForm(Window window)
        {
            InitializeComponent();
            vm = new DeviceMainViewModel(this);
            DataContext = vm;

            this.PWindow = window;
            // Tag is what the dialog methods below read as Owner, so it must be set before any of
            // them run.
            this.Tag = window;

            TreeViewSelection treeViewSelection = new TreeViewSelection(ledgerTree);
            treeViewSelection.RightButtonNotice += TreeViewSelection_RightButtonNotice;
            new GridViewInitial(dgvDevices);
        }

        /// <summary>
        /// Runs on right-click. A null item removes the menu; otherwise the shared contextMenu is
        /// attached and the move entries are shown for every node type except Ledger.
        /// </summary>
        private void TreeViewSelection_RightButtonNotice(TreeViewItem treeViewItem)
        {
            if (treeViewItem == null)
            {
                ledgerTree.ContextMenu = null;
                return;
            }

            if (ledgerTree.ContextMenu == null)
            {
                ledgerTree.ContextMenu = contextMenu;
            }

            // Reset to Visible on each call because the same menu items are reused; without this,
            // one right-click on a Ledger node would leave them collapsed for later nodes.
            menuItemMoveUp.Visibility = Visibility.Visible;
            menuItemMoveDown.Visibility = Visibility.Visible;
            sptMove.Visibility = Visibility.Visible;
            // For example, right-clicking a node whose TreeNodeModel.Type is NoteType.Ledger hides
            // move up, move down and their separator; any other type keeps all three visible.
            if ((treeViewItem.Header as PelriBex.NaviTiR.ViewModel.Overview.Model.TreeNodeModel).Type == PelriBex.NaviTiR.ViewModel.Overview.Model.NoteType.Ledger)
            {
                menuItemMoveUp.Visibility = Visibility.Collapsed;
                menuItemMoveDown.Visibility = Visibility.Collapsed;
                sptMove.Visibility = Visibility.Collapsed;
            }
        }

        #region IDeviceMainNotice Members

        /// <summary>
        /// 打开添加器件界面
        /// </summary>
        /// <param name="controller"></param>
        public bool ShowAddDeviceForm(DeviceBaseController controller)
        {
            //打开添加器件界面
            Window frm = new AddDeviceForm(controller);
            frm.Owner = this.Tag as Window;
            return frm.ShowDialog().Value;
        }
        /// <summary>
        /// 打开器件模板形式
        /// </summary>
        /// <param name="controller"></param>
        public bool ShowEditTemplateForm(PointTemplateController controller)
        {
            Window frm = new DeviceTemplateForm(controller);
            frm.Owner = this.Tag as Window;
            return frm.ShowDialog().Value;
        }

        public void ShowSelectDeviceForm(DeviceManagerController controller)
        {
            Window frm = new SelectDeviceForm(controller);
            frm.Owner = Tag as Window;
            frm.Tag = Tag;
            frm.ShowDialog();
        }
        /// <summary>
        /// 默认选中台账树第一个节点
        /// </summary>
        public void SelectTreeRoot()
        {
            // Same root-selection steps as in the ledger form: nothing happens when the tree is
            // empty or the first container is not yet generated, and the selection is set before
            // the command reads ledgerTree.SelectedItem.
            if (ledgerTree.Items.Count > 0)
            {
                TreeViewItem treeItem =
                    ledgerTree.ItemContainerGenerator.ContainerFromItem(ledgerTree.Items[0]) as TreeViewItem;
                if (treeItem != null)
                {
                    treeItem.IsSelected = true;
                    vm.SelectedItemChangedCommand.Execute(ledgerTree.SelectedItem);
                }
            }
        }
        /// <summary>
        /// 定位选中的树节点
        /// </summary>
        /// <param name="selectedItem"></param>
        public void SetSelectedTreeItem(LedgerTreeItemVO selectedItem)
        {
            // Delegates finding the node to LedgerTreeViewUtil and hands it the view model's
            // selection command along with the tree and the target item.
            LedgerTreeViewUtil.SetSelectedTreeItem(ledgerTree, selectedItem, vm.SelectedItemChangedCommand);
        }
        /// <summary>
        /// 打开区域信息编辑界面
        /// </summary>
        /// <param name="controller"></param>
        public bool ShowEditRegionForm(RegionEditController controller)
        {
            Window frm = new EditRegionForm(controller);
            frm.Owner = this.Tag as Window;
            // Comparing with true turns a null dialog result into false.
            return frm.ShowDialog() == true;
        }
        /// <summary>
        /// 显示台账导入界面
        /// </summary>
        public bool ShowLedgerImportForm()
        {
            // Built without a controller, so LedgerImportViewModel receives the optional
            // parameter's null default.
            LedgerImportForm frm = new LedgerImportForm();
            frm.Owner = this.Tag as Window;
            frm.Tag = this.Tag as Window;
            return frm.ShowDialog() == true;
        }
        #endregion


    }
}
