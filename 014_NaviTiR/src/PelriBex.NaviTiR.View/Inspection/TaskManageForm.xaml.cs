/*
 * Task management page with a local tab and a cloud tab, built like the daily management page. One
 * InspectionNotice is shared by both view models, messages go through this control, dialogs are
 * owned by the host window, and both view models are released on Unloaded.
 */
using PelriBex.NaviTiR.ViewModel.Inspection;
using System.Windows;

namespace PelriBex.NaviTiR.View.Inspection
{
    /// <summary>
    /// TaskManageForm.xaml 的交互逻辑：任务管理（本地任务、云端任务）
    /// </summary>
    public partial class TaskManageForm : BaseUserControl
    {
        private TaskManageLocalViewModel localViewModel;
        private TaskManageCloudViewModel cloudViewModel;

        public TaskManageForm(Window window)
        {
            this.PWindow = window;
            this.Tag = window;
            InspectionNotice notice = new InspectionNotice(this, () => window);
            localViewModel = new TaskManageLocalViewModel(notice);
            cloudViewModel = new TaskManageCloudViewModel(notice);
            InitializeComponent();
            // The tab fields exist only after InitializeComponent has run.
            tabLocal.DataContext = localViewModel;
            tabCloud.DataContext = cloudViewModel;
            this.Unloaded += (sender, e) =>
            {
                localViewModel.Relase();
                cloudViewModel.Relase();
            };
        }
    }
}
