/*
 * Lets a report controller push report templates to a view, then read back the chosen template and
 * selected path, and show messages.
 */
using PelriBex.Navitir.Controller.Report;
using PelriBex.Navitir.Controller.VO.Report;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.ViewModel.Report
{
    public interface IReportManagerViewModel
    {

        List<ReportTemplateVO> ReportTemplateList { set; }

        ReportTemplateVO SelectReportTemplateVO { get; }

        string SelectedPath { get; }
        //显示消息框
        void ShowMessage(string message);
    }
}
