/*
 * Hosts the device ledger tree and device grid as a user control and is the notice target its
 * DeviceLedgerViewModel calls back into. The constructor registers this control with the view
 * model before making it the DataContext. The dialog methods open template, ledger-device and
 * synchronisation windows as modal children of whatever Window is stored in Tag.
 */
using PelriBex.Navitir.BaseUIV2.GridView;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.Device;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Controller.Device;
using PelriBex.NaviTiR.Controller.Ledger;
using PelriBex.NaviTiR.Utils;
using PelriBex.NaviTiR.View.Ledger;
using PelriBex.NaviTiR.ViewModel.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using PelriBex.NaviTiR.ViewModel.Ledger;
using PelriBex.NaviTiR.ViewModel.Shared;
using System.Windows;

namespace PelriBex.NaviTiR.View.Device
{
    /// <summary>
    /// DeviceLedgerForm.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceLedgerForm : BaseUserControl, IDeviceLedgerNotice
    {
        /// <summary>
        /// Kept in a field so SelectTreeRoot can run the selection command after construction.
        /// </summary>
        DeviceLedgerViewModel viewModel;
        public DeviceLedgerForm(DeviceLedgerViewModel model, Window window)
        {
            viewModel = model;
            InitializeComponent();
            // Registered before DataContext is set, so the view model already holds this notice
            // target when bindings first read it.
            viewModel.BindView(this);//传递对象
            PWindow = window;
            this.DataContext = viewModel;
            TreeViewSelection treeViewSelection = new TreeViewSelection(ledgerTree);
            GridViewInitial viewInitial = new GridViewInitial(dataGridView);
        }

        #region IDeviceLedgerNotice Members

        public void OpenDeviceTemplateForm(PointTemplateController controller)
        {
            Window frm = new DeviceTemplateForm(controller);
            frm.Owner = Tag as Window;
            frm.ShowDialog();
        }

        //默认选中台账树第一个节点
        public void SelectTreeRoot()
        {
            // With an empty tree nothing is selected. ContainerFromItem returns null while the
            // first item's TreeViewItem is not yet generated, and in that case the command is
            // skipped too.
            if (ledgerTree.Items.Count > 0)
            {
                //选中台账树第一个节点
                System.Windows.Controls.TreeViewItem treeItem =
                    ledgerTree.ItemContainerGenerator.ContainerFromItem(ledgerTree.Items[0])
                        as System.Windows.Controls.TreeViewItem;
                if (treeItem != null)
                {
                    // Selecting first makes ledgerTree.SelectedItem the root item, which is what
                    // the next line passes to the command.
                    treeItem.IsSelected = true;
                    //更新器件模板树
                    viewModel.SelectedItemChangedCommand.Execute(ledgerTree.SelectedItem);
                }
            }
        }


        /// <summary>
        /// 选择台账查看器件
        /// </summary>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        public bool ShowSelectLedgerDeviceForm(SelectLedgerDeviceViewModel viewModel)
        {
            bool success = false;
            // success is written only inside this delegate, so the caller gets the dialog result
            // only if OnUIThread has run it before returning; otherwise false is returned.
            Execute.OnUIThread(
                () =>
                {
                    Window frm = new SelectLedgerDeviceForm(viewModel);
                    frm.Owner = Tag as Window;
                    if (frm.ShowDialog() == true)
                    {
                        success = true;
                    }
                });
            return success;
        }

        /// <summary>
        /// 打开设备同步界面
        /// </summary>
        /// <param name="controller"></param>
        public void OpenSynDeviceLedgerForm(SynDeviceLedgerBaseController controller)
        {
            Window frm = new SynDeviceLedgerForm2(controller);
            frm.Owner = Tag as Window;
            frm.ShowDialog();
        }
        #endregion
        
    }
}
