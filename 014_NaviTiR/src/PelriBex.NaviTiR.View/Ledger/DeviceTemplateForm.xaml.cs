/*
 * Modal editor for a device or point template. The constructor picks the bulk view model for the
 * two bulk local controller types and the single-item view model for any other controller. Both
 * get this window as the notice target plus irControl, and the constructor hooks up the view
 * model's close handlers. Child dialogs opened through the notice methods are owned by this
 * window. Keyboard and wheel handlers forward copy and paste to the view model and scroll the
 * panel one line per event.
 */
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.NaviTiR.Controller.Ledger;
using PelriBex.NaviTiR.Utils;
using PelriBex.NaviTiR.ViewModel.Ledger;
using PelriBex.NaviTiR.ViewModel.Ledger.Notice;
using System.Windows;
using System.Windows.Input;

namespace PelriBex.NaviTiR.View.Ledger
{
    /// <summary>
    /// DeviceTemplateForm.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceTemplateForm : BaseCustomWindow, IDeviceTemplateViewModel
    {
        public DeviceTemplateForm(PointTemplateController controller)
        {
            InitializeComponent();
            EnableAutoResize = true;

            if (controller is DeviceTemplateBulkLocalController || controller is PointTemplateBulkLocalController)
            {
                DataContext = new DeviceTemplateBulkViewModel(this, controller, irControl);
            }
            else
            {
                DataContext = new DeviceTemplateViewModel(this, controller, irControl);
            }
            // Both branches are cast to DeviceTemplateViewModel here, so the bulk view model must
            // be of that type for the Closing and Closed handlers to attach.
            this.Closing += ((DeviceTemplateViewModel)DataContext).ClosingCommand;
            this.Closed += ((DeviceTemplateViewModel)DataContext).ClosedCommand;
        }

        #region IDeviceTemplateViewModel

        public bool ShowDeviceTemplateListForm(DeviceTemplateListController controller)
        {
            Window frm = new DeviceTemplateListForm(controller);
            frm.Owner = this;
            return frm.ShowDialog() == true;
        }

        public bool ShowAddDeviceForm(DeviceBaseController controller)
        {
            //打开添加器件界面
            Window frm = new AddDeviceForm(controller);
            frm.Owner = this;
            return frm.ShowDialog().Value;
        }

        public bool ShowPointTargetForm(
            TestPointTemplateTargetBaseController testPointTemplateTargetController)
        {
            Window frm = new AddDeviceTargetForm(testPointTemplateTargetController);
            frm.Owner = this;
            return frm.ShowDialog() == true;
        }
        /// <summary>
        /// 导入模板界面
        /// </summary>
        /// <param name="controller"></param>
        /// <returns></returns>
        public bool ShowSelectTemplateForm(DeviceTemplateImportController controller)
        {
            Window frm = new DeviceTemplateImportForm(controller);
            frm.Owner = this;
            return frm.ShowDialog() == true;
        }
        #endregion


        private void irControl_KeyDown(object sender, KeyEventArgs e)
        {
            DeviceTemplateViewModel vm = this.DataContext as DeviceTemplateViewModel;
            if (vm != null)
            {
                // HasFlag only checks that Control is held, so Ctrl+Shift+C also copies. The two
                // key tests exclude each other, so at most one command runs per key press.
                if (e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control) &&
                    e.Key == Key.C)
                {
                    vm.CopyTargetCommand.Execute(null);
                }
                if (e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control) &&
                    e.Key == Key.V)
                {
                    vm.PasteTargetCommand.Execute(null);
                }
            }
        }

        private void scr_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // A positive Delta (wheel up, e.g. 120) moves one line up; zero or a negative value
            // moves one line down.
            if (e.Delta > 0)
            {
                scr.LineUp();
            }
            else
            {
                scr.LineDown();
            }
            // Marking the event handled stops the default wheel scrolling, so each wheel event
            // moves the viewer by exactly one line.
            e.Handled = true;
        }

    }
}
