/*
 * Report manager window that gives its controller and itself to a ReportManagerViewModel, which
 * calls back into this window to open the template picker.
 */
using System.Windows;
using System.Windows.Controls;


using PelriBex.Navitir.Controller.Report;
using PelriBex.NaviTiR.ViewModel.Report;
using PelriBex.NaviTiR.ViewModel.Report.Notice;

namespace PelriBex.NaviTiR.View.Report
{
    /// <summary>
    /// ReportManagerForm.xaml 的交互逻辑
    /// </summary>
    public partial class ReportManagerForm : BaseCustomWindow, IReportManagerNotice
    {
        public ReportManagerForm(ReportManagerBaseController controller)
        {
            InitializeComponent();
            this.EnableAutoResize = true;
            this.DataContext = new ReportManagerViewModel(controller, this);
        }

        /// <summary>
        /// Shows ReportTemplateSelectForm modally over this window with the given controller; the
        /// dialog result is not used.
        /// </summary>
        public void OpenReportTemplateSelectForm(ReportTemplateViewController controller)
        {
            Window dl = new ReportTemplateSelectForm(controller);
            dl.Owner = this;
            dl.ShowDialog();
        }
    }
}
