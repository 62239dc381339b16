/*
 * Task detail window. Its view model gets an InspectionNotice bound to this window, ledger tree
 * selections are forwarded to SelectTreeNode, and Form_Closed runs when the window closes.
 */
using PelriBex.Navitir.Controller.Task;
using PelriBex.NaviTiR.ViewModel.Inspection;
using System.Windows;

namespace PelriBex.NaviTiR.View.Inspection
{
    /// <summary>
    /// TaskDetailForm.xaml 的交互逻辑：任务的台账树与测温点记录
    /// </summary>
    public partial class TaskDetailForm : BaseCustomWindow
    {
        private TaskDetailViewModel viewModel;

        public TaskDetailForm(TaskDetailController controller)
        {
            InitializeComponent();
            viewModel = new TaskDetailViewModel(controller, new InspectionNotice(this, () => this));
            DataContext = viewModel;
            this.Closed += viewModel.Form_Closed;
        }

        /// <summary>
        /// The selected tree item is passed on as an object, and the view model decides which node
        /// it is.
        /// </summary>
        private void LedgerTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            viewModel.SelectTreeNode(e.NewValue);
        }
    }
}
