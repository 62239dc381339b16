/*
 * Window for inspection item records; it binds a TaskItemRecordViewModel over the controller and
 * this window.
 */
using PelriBex.Navitir.Controller.Main;
using PelriBex.NaviTiR.ViewModel.Home;

namespace PelriBex.NaviTiR.View.Home
{
    /// <summary>
    /// TaskItemRecordForm.xaml 的交互逻辑
    /// </summary>
    public partial class TaskItemRecordForm : BaseCustomWindow
    {
        public TaskItemRecordForm(InspectionItemRecordBaseController controller)
        {
            InitializeComponent();
            DataContext = new TaskItemRecordViewModel(controller, this);
        }
    }
}
