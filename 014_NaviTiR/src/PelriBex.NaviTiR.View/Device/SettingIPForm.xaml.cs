/*
 * Shows a WPF window for managing IP segments. It creates an IPSegmentSettingViewModel with the
 * window itself as the notice interface and uses that view model as the data context. When the
 * window closes, it runs the view model's ClosedCommand. Through the interface it exposes the
 * selected grid row, a modal add dialog and first-row selection. The edit and delete buttons are
 * enabled or disabled as the selection changes.
 */
using PelriBex.Navitir.BaseUIV2;
using PelriBex.Navitir.Controller.Device;
using PelriBex.NaviTiR.Device.Model;
using PelriBex.NaviTiR.ViewModel.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using System.Windows;
using System.Windows.Controls;

namespace PelriBex.NaviTiR.View.Device {
    /// <summary>
    /// SettingIPForm.xaml 的交互逻辑
    /// </summary>
    public partial class SettingIPForm : BaseCustomWindow,
                                         IIPSegmentSettingNotice {
        public SettingIPForm() {
            InitializeComponent();
            var model = new IPSegmentSettingViewModel(this);
            this.DataContext = model;
            this.Closed += (s, e) => model.ClosedCommand.Execute(null);
        }

        public IPSegmentModel GetSelectData() => dataGridView.SelectedItem as IPSegmentModel;

        public bool ShowSettingIPAddForm(IPSegmentSettingBaseController controller) {
            var win = new SettingIPAddForm(controller);
            // Setting Owner ties the modal dialog to this window.
            win.Owner = this;
            // ShowDialog returns a nullable bool, so cancelling and a null result both give false.
            if (true == win.ShowDialog()) {
                return true;
            }
            return false;
        }

        #region 事件
        private void SetEnable() {
            btnEdit.IsEnabled = true;
            btnDelete.IsEnabled = true;
            var model = GetSelectData();
            // A row that is not an IPSegmentModel, or has an empty ID, leaves nothing to edit or
            // delete.
            if (null == model || string.IsNullOrEmpty(model.ID)) {
                btnEdit.IsEnabled = false;
                btnDelete.IsEnabled = false;
            }
        }
        private void dataGridView_SelectedCellsChanged(object sender,
                                                       SelectedCellsChangedEventArgs e) {

            SetEnable();

        }

        #endregion

        public void SelectRow() {
            // Runs on the UI thread so it can be called from other threads; an empty grid clears
            // the selection.
            Execute.OnUIThread(() => {
                dataGridView.Focus();
                dataGridView.SelectedItem = dataGridView.Items.Count > 0 ? dataGridView.Items[0] : null;
            });
        }
    }
}
