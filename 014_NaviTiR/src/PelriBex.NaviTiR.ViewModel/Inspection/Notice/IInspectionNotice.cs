using PelriBex.Navitir.Controller.Daily;
using PelriBex.Navitir.Controller.Main;
using PelriBex.Navitir.Controller.Report;
using PelriBex.Navitir.Controller.Task;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Inspection.Notice
{
    /// <summary>
    /// 任务与日常巡检界面通知类：消息框及打开由控制器创建的子窗口
    /// </summary>
    public interface IInspectionNotice : IBaseNotice
    {
        /// <summary>
        /// 打开云端登录窗口
        /// </summary>
        /// <returns>是否登录成功</returns>
        bool OpenCloudLoginForm();

        void OpenTaskMainForm(TaskMainController controller);

        void OpenTaskDetailForm(TaskDetailController controller);

        void OpenTaskUploadForm(TaskUploadController controller);

        void OpenTaskDownloadForm(TaskDownloadController controller);

        void OpenSynTaskForm(SynTaskBaseController controller);

        void OpenReportManagerForm(ReportManagerBaseController controller);

        void OpenDataItemDetailForm(DataItemDetailController controller);

        void OpenDiagnosisForm(DataItemDetailDiagnosisController controller);

        void OpenDailyMainForm(DailyMainBaseController controller);

        void OpenDailyUploadForm(DailyUploadController controller);

        void OpenDailyDownloadForm(DailyDownloadController controller);

        void OpenSynDailyForm(SynDailyBaseController controller);

        void OpenTargetTrendForm(TargetController controller);

        void OpenTaskItemRecordForm(InspectionItemRecordBaseController controller);
    }
}
