/*
 * Daily inspection management page with a local tab and a cloud tab, each bound to its own view
 * model. Both share one InspectionNotice. Its messages go through this control, and its dialogs
 * are owned by the host window, because a user control cannot own windows. Both view models are
 * released when the control unloads.
 */
using PelriBex.NaviTiR.ViewModel.Inspection;
using System.Windows;

namespace PelriBex.NaviTiR.View.Inspection
{
    /// <summary>
    /// DailyManageForm.xaml 的交互逻辑：日常巡检管理（本地、云端）
    /// </summary>
    public partial class DailyManageForm : BaseUserControl
    {
        private DailyManageLocalViewModel localViewModel;
        private DailyManageCloudViewModel cloudViewModel;

        public DailyManageForm(Window window)
        {
            this.PWindow = window;
            this.Tag = window;
            InspectionNotice notice = new InspectionNotice(this, () => window);
            localViewModel = new DailyManageLocalViewModel(notice);
            cloudViewModel = new DailyManageCloudViewModel(notice);
            InitializeComponent();
            // tabLocal and tabCloud are assigned by InitializeComponent, so the tab data contexts
            // can only be set after it runs.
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
