/*
 * Daily inspection window for one ledger. Its view model gets an InspectionNotice bound to this
 * window, and changes in the ledger tree selection are forwarded to it.
 */
using PelriBex.Navitir.Controller.Daily;
using PelriBex.NaviTiR.ViewModel.Inspection;
using System.Windows;

namespace PelriBex.NaviTiR.View.Inspection
{
    /// <summary>
    /// DailyMainForm.xaml 的交互逻辑：一个台账的日常巡检（台账树、测温点统计）
    /// </summary>
    public partial class DailyMainForm : BaseCustomWindow
    {
        private DailyMainViewModel viewModel;

        public DailyMainForm(DailyMainBaseController controller)
        {
            InitializeComponent();
            viewModel = new DailyMainViewModel(controller, new InspectionNotice(this, () => this));
            DataContext = viewModel;
        }

        /// <summary>
        /// TreeView.SelectedItem is read-only and cannot be bound, so the newly selected item is
        /// pushed to the view model here.
        /// </summary>
        private void LedgerTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            viewModel.SelectTreeNode(e.NewValue);
        }
    }
}
