/*
 * Dialog window that shows inspection data for one target, driven by an InspectDataViewModel
 * created in the constructor with this window as its notice receiver. Clicking inside the chart's
 * custom tooltip turns the first hovered point into a data-item detail dialog. Other view-model
 * requests open template, report, sync and ledger-selection dialogs owned by this window. Chart
 * snapshots are rendered to PNG. A long sync runs in a wait-process window whose reference is
 * kept, so the completion message can be shown over it.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.Report;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.IR;
using PelriBex.Navitir.Types;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.ViewModel.Overview;
using PelriBex.NaviTiR.ViewModel.Overview.Notice;
using LiveCharts.Wpf;
using PelriBex.NaviTiR.View.Device;
using PelriBex.NaviTiR.View.Ledger;
using PelriBex.NaviTiR.View.Overview;
using PelriBex.NaviTiR.View.Report;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace NaviTiR.View.Overview
{
    /// <summary>
    /// InspectDataForm.xaml 的交互逻辑
    /// </summary>
    public partial class InspectDataForm : PelriBex.NaviTiR.BaseCustomWindow, IInspectDataNotice
    {
        //视图模型
        private InspectDataViewModel viewModel;
        /// <summary>
        /// Holds the wait-process window opened by ShowSynForm; SynComplate uses it as the owner of
        /// its message box, so it is still null if SynComplate runs before any ShowSynForm call.
        /// </summary>
        private Window window;

        public InspectDataForm(PelriBex.NaviTiR.Overview.InspectTargetBaseController controller)
        {
            this.InitializeComponent();
            this.EnableAutoResize = true;
            viewModel = new InspectDataViewModel(this, controller);
            this.DataContext = viewModel;
            new PelriBex.Navitir.BaseUIV2.GridView.GridViewInitial(this.dataGridView);

            // Clicks inside the custom tooltip are routed to Label_MouseUp, not to a handler on
            // the chart itself.
            this.customerTooltip.ViewInspectDataEventHandler += Label_MouseUp;
        }

        private void Label_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Hides the tooltip before the modal detail dialog opens below.
            this.mychart.HideTooltip();

            // The tooltip's points are copied into a list; when there are no points nothing
            // further happens.
            List<DataPointViewModel> values = new List<DataPointViewModel>(((TooltipData)sender).Points);
            if (values.Count > 0)
            {
                // Only the first point is used. Its chart instance carries the inspect-data ID
                // that the view model needs to build the detail controller.
                PelriBex.NaviTiR.ViewModel.Overview.Model.TargetTooltipModel tooltipModel = values[0].ChartPoint.Instance as PelriBex.NaviTiR.ViewModel.Overview.Model.TargetTooltipModel;
                DataItemDetailController controller = viewModel.CreateDataItemDetailController(tooltipModel.InspectDataID);

                this.OpenDataItemDetailForm(controller);
            }
        }


        public bool OpenDataItemDetailForm(DataItemDetailController controller)
        {
            Window window = new DataItemDetailForm(controller);
            window.Owner = this;
            // True only when the detail dialog closes with a true result; false or null gives
            // false.
            return window.ShowDialog() == true;
        }

        public void OpenDeviceTemplateForm(PointTemplateController controller)
        {
            Window window = new DeviceTemplateForm(controller);
            window.Owner = this;
            window.ShowDialog();
        }

        public void SaveImage(string fileName)
        {
            try
            {
                // The ledger label is visible only while the capture runs; finally collapses it
                // again even if rendering or writing the file throws.
                this.lblLedgerInfo.Visibility = Visibility.Visible;

                UISaveToPng(this.chartGrid, fileName);
            }
            finally
            {
                this.lblLedgerInfo.Visibility = Visibility.Collapsed;
            }
        }

        public void UISaveToPng(FrameworkElement ui, string fileName)
        {
            // Sizes are truncated to whole pixels, so an ActualWidth of 812.6 gives 812. At 96
            // DPI, one device-independent unit maps to one pixel.
            int Width = (int)ui.ActualWidth;
            int Height = (int)ui.ActualHeight;
            RenderTargetBitmap bmp = new RenderTargetBitmap(Width, Height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            bmp.Render(ui);
            PngBitmapEncoder png = new PngBitmapEncoder();
            png.Frames.Add(BitmapFrame.Create(bmp));
            // FileMode.Create replaces any existing file with the same name.
            FileStream stream = new FileStream(fileName, FileMode.Create);
            png.Save(stream);
            stream.Close();
        }

        public void ShowSynForm(Action<TaskProcess> action, TaskProcess taskProcess, string title)
        {
            // The process form receives the action and the TaskProcess together, and ShowDialog
            // below blocks until the form closes.
            PelriBex.NaviTiR.Controls.WaitProcessFormViewModel model = new PelriBex.NaviTiR.Controls.WaitProcessFormViewModel(action, taskProcess, title);
            window = new PelriBex.NaviTiR.Controls.WaitProcessForm(model);
            window.Owner = this;
            window.ShowDialog();
        }

        public void SynComplate(string message)
        {
            // Raised through OnUIThread so the message box is created on the UI thread and owned
            // by the stored wait-process window.
            PelriBex.NaviTiR.Execute.OnUIThread(() =>
            {
                PelriBex.NaviTiR.MessageBoxExt.ShowMessage(window, message, LanguageUtil.GetLanguageStr("ResReminder"), MessageBoxButtonType.OK, MessageBoxIconType.Information);
            });
        }

        public bool ShowSelectLedgerDeviceForm(PelriBex.NaviTiR.ViewModel.Device.SelectLedgerDeviceViewModel viewModel)
        {
            bool success = false;
            PelriBex.NaviTiR.Execute.OnUIThread(() =>
            {
                SelectLedgerDeviceForm window = new SelectLedgerDeviceForm(viewModel);
                // The owner comes from Tag rather than from this window; the result is true only
                // when ShowDialog returns true.
                window.Owner = this.Tag as Window;
                success = window.ShowDialog() == true;
            });
            return success;
        }

        #region Event

        private void customerTooltip_MouseMove(object sender, MouseEventArgs e)
        {
            // While the pointer is over the custom tooltip, its timeout is stretched to one hour
            // so the tooltip stays open to be clicked.
            this.mychart.TooltipTimeout = new TimeSpan(1, 0, 0);
        }

        private void customerTooltip_MouseLeave(object sender, MouseEventArgs e)
        {
            // On leaving, the timeout drops back to 100 milliseconds, so the tooltip closes almost
            // at once.
            this.mychart.TooltipTimeout = new TimeSpan(0, 0, 0, 0, 100);
        }

        #endregion

        public void OpenReportManagerForm(ReportManagerController controller)
        {
            Window window = new ReportManagerForm(controller);
            window.Owner = this;
            window.ShowDialog();
        }

        public void OpenSynDailyForm(SynDeviceDailyBaseController controller)
        {
            Window form = new SynInspectDataForm(controller);
            form.Owner = this;
            form.ShowDialog();
        }
    }
}
