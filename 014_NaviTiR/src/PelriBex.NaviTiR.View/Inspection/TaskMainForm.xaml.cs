/*
 * Window for the tasks under one ledger. It reuses the local task view model, built from the given
 * controller and a notice bound to this window.
 */
using PelriBex.Navitir.Controller.Task;
using PelriBex.NaviTiR.ViewModel.Inspection;

namespace PelriBex.NaviTiR.View.Inspection
{
    /// <summary>
    /// TaskMainForm.xaml 的交互逻辑：一个台账下的任务
    /// </summary>
    public partial class TaskMainForm : BaseCustomWindow
    {
        public TaskMainForm(TaskMainController controller)
        {
            InitializeComponent();
            DataContext = new TaskManageLocalViewModel(controller, new InspectionNotice(this, () => this));
        }
    }
}
