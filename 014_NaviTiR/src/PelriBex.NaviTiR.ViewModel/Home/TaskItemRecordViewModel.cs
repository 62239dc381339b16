/*
 * Shows the inspection records of one test point, under site, bay, equipment and test point labels
 * that the bound controller sets. The controller hands over records as a grouped list, which is
 * flattened into Records for the grid. The detail command opens a record detail only for rows that
 * carry an ID. The report command works only with the local controller type. Export asks for a
 * file path through a save dialog, then reports success or the error message through the notice.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Main;
using PelriBex.Navitir.Controller.ViewModel.Main;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Utils;
using PelriBex.NaviTiR.View.Overview;
using PelriBex.NaviTiR.View.Report;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Home
{
    /// <summary>
    /// 测温点的检测记录：列表、记录详情、导出、报告
    /// </summary>
    public class TaskItemRecordViewModel : BaseViewModel, ITaskItemRecordViewModel
    {
        private InspectionItemRecordBaseController controller;
        private IBaseNotice viewNotice;
        /// <summary>
        /// Keeps the grouping as given; the view binds only to the flattened Records.
        /// </summary>
        private TaskPartRecordGroupListVO taskPartRecordGroup;
        private List<TaskPartRecordVO> records;
        private string siteName;
        private string bay;
        private string equipment;
        private string testPoint;

        public TaskItemRecordViewModel(InspectionItemRecordBaseController controller, IBaseNotice viewNotice)
        {
            this.controller = controller;
            this.controller.BindView(this);
            this.viewNotice = viewNotice;
        }

        public List<TaskPartRecordVO> Records { get { return records; } set { records = value; OnPropertyChanged("Records"); } }

        public TaskPartRecordVO SelectTaskPartRecordVO { get; set; }

        public string SiteName { get { return siteName; } set { siteName = value; OnPropertyChanged("SiteName"); } }

        public string Bay { get { return bay; } set { bay = value; OnPropertyChanged("Bay"); } }

        public string Equipment { get { return equipment; } set { equipment = value; OnPropertyChanged("Equipment"); } }

        public string TestPoint { get { return testPoint; } set { testPoint = value; OnPropertyChanged("TestPoint"); } }

        public TaskPartRecordGroupListVO TaskPartRecordGroup
        {
            get { return taskPartRecordGroup; }
            set
            {
                taskPartRecordGroup = value;
                // Groups are concatenated in order: groups of 2 and 3 rows give 5 records. A null
                // group list sets Records to null. No change notice is raised for
                // TaskPartRecordGroup itself.
                this.Records = value?.SelectMany(a => a).ToList();
            }
        }

        /// <summary>
        /// A plain property with no change notice, so changing it after binding does not update the
        /// view.
        /// </summary>
        public bool IsReadOnly { set; get; }

        public ICommand LoadCommand { get { return new DelegateCommand(obj => this.controller.LoadData()); } }

        public ICommand ExportCommand { get { return new DelegateCommand(obj => this.controller.ExportPartData()); } }

        public ICommand DetailCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // 记录的ID只在它的第一行（控制器如此排列各行）：其余的行不打开详情
                    var detailController = this.SelectTaskPartRecordVO?.ID == null ? null : this.controller.CreateDataItemDetailController();
                    if (detailController != null)
                    {
                        // Modal; the owner is the notice as a Window, or null if the notice is not
                        // one.
                        new DataItemDetailForm(detailController) { Owner = this.viewNotice as Window }.ShowDialog();
                    }
                });
            }
        }

        public ICommand ReportCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Only the local controller can create a report manager, so with any other
                    // controller the command does nothing.
                    var localController = this.controller as LocalInspectionItemRecordController;
                    if (localController != null)
                    {
                        new ReportManagerForm(localController.CreateReportManagerController()) { Owner = this.viewNotice as Window }.ShowDialog();
                    }
                });
            }
        }

        public void ExportSucceed()
        {
            this.viewNotice.ShowInformation(LanguageUtil.GetLanguageStr("ResExportSucess"));
        }

        public void ExportFailed(string message)
        {
            // The controller's message is shown as an error exactly as given.
            this.viewNotice.ShowError(message);
        }

        public string ShowSaveFileDialog(string fileName)
        {
            // The save dialog is limited to .xlsx files and titled with the export text; the
            // chosen path is returned to the controller.
            return this.viewNotice.ShowSaveFileDialog(fileName, AppLanguageUtil.GetLanguageStr("ResExportData"), "Excel|*.xlsx");
        }
    }
}
