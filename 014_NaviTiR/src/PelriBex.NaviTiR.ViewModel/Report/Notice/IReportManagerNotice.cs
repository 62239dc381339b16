using PelriBex.Navitir.Controller.Report;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Report.Notice {
    /// <summary>
    /// 报告管理窗口通知接口
    /// </summary>
    public interface IReportManagerNotice : IBaseNotice {
        /// <summary>
        /// 打开报告模板选择窗口
        /// </summary>
        /// <param name="controller">报告模板控制器</param>
        void OpenReportTemplateSelectForm(ReportTemplateViewController controller);
    }
}
