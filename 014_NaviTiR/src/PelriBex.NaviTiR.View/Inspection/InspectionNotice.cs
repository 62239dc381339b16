/*
 * Implements the inspection notice in two ways. Every message box, wait form and file dialog call
 * is forwarded unchanged to the wrapped IBaseNotice, and every child window opens through Show.
 * Each Open method wraps its controller in the matching form. Task and daily upload and download
 * all reuse TransferForm, and task and daily sync both reuse SynCloudForm. The owner delegate is
 * only evaluated when a dialog is shown, so a user control can pass a lambda that returns its host
 * window. DeviceFormNotice inherits this class and reuses Show.
 */
using PelriBex.Navitir.Controller.Daily;
using PelriBex.Navitir.Controller.Main;
using PelriBex.Navitir.Controller.Report;
using PelriBex.Navitir.Controller.Task;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.View.Home;
using PelriBex.NaviTiR.View.Overview;
using PelriBex.NaviTiR.View.Report;
using PelriBex.NaviTiR.ViewModel.Inspection.Notice;
using System;
using System.Windows;

namespace PelriBex.NaviTiR.View.Inspection
{
    /// <summary>
    /// 任务与日常巡检界面通知：消息框交给所在视图，子窗口以所在窗口为所有者模态打开
    /// </summary>
    public class InspectionNotice : IInspectionNotice
    {
        /// <summary>
        /// Receives every IBaseNotice call unchanged; in the shown callers this is the window or
        /// control that creates the notice.
        /// </summary>
        private IBaseNotice notice;
        /// <summary>
        /// Evaluated on each Show to get the owner, for example () =&gt; this for a window or ()
        /// =&gt; window for a user control hosted in that window.
        /// </summary>
        private Func<Window> owner;

        public InspectionNotice(IBaseNotice notice, Func<Window> owner)
        {
            this.notice = notice;
            this.owner = owner;
        }

        #region IBaseNotice
        public void CloseWindow() { notice.CloseWindow(); }

        public void CloseWindow(bool dialogResult) { notice.CloseWindow(dialogResult); }

        public void SetDialogResult(bool result) { notice.SetDialogResult(result); }

        public void ShowInformation(string message) { notice.ShowInformation(message); }

        public void ShowWarning(string message) { notice.ShowWarning(message); }

        public void ShowError(string message) { notice.ShowError(message); }

        public PelriBex.NaviTiR.Base.MessageBoxResult ShowQuestion(string message, MessageBoxButtonType buttonType = MessageBoxButtonType.YesNo) { return notice.ShowQuestion(message, buttonType); }

        public void ShowWaitForm(Action action, string title, double width = 300) { notice.ShowWaitForm(action, title, width); }

        public string ShowSaveFileDialog(string fileName, string title, string filter) { return notice.ShowSaveFileDialog(fileName, title, filter); }

        public string ShowFolderBrowserDialog(string directoryPath, string title) { return notice.ShowFolderBrowserDialog(directoryPath, title); }
        #endregion

        /// <summary>
        /// Returns true only when the login dialog closes with DialogResult true; every other Open
        /// method discards the dialog result.
        /// </summary>
        public bool OpenCloudLoginForm() { return Show(new Setting.CloudLoginForm()); }

        public void OpenTaskDetailForm(TaskDetailController controller) { Show(new TaskDetailForm(controller)); }

        public void OpenTaskUploadForm(TaskUploadController controller) { Show(new TransferForm(new ViewModel.Inspection.TransferViewModel(controller))); }

        public void OpenTaskDownloadForm(TaskDownloadController controller) { Show(new TransferForm(new ViewModel.Inspection.TransferViewModel(controller))); }

        public void OpenSynTaskForm(SynTaskBaseController controller) { Show(new SynCloudForm(controller)); }

        public void OpenReportManagerForm(ReportManagerBaseController controller) { Show(new ReportManagerForm(controller)); }

        public void OpenDataItemDetailForm(DataItemDetailController controller) { Show(new DataItemDetailForm(controller)); }

        public void OpenDiagnosisForm(DataItemDetailDiagnosisController controller) { Show(new DataItemDetailDiagnosisForm(controller)); }

        public void OpenDailyMainForm(DailyMainBaseController controller) { Show(new DailyMainForm(controller)); }

        public void OpenDailyUploadForm(DailyUploadController controller) { Show(new TransferForm(new ViewModel.Inspection.TransferViewModel(controller))); }

        public void OpenDailyDownloadForm(DailyDownloadController controller) { Show(new TransferForm(new ViewModel.Inspection.TransferViewModel(controller))); }

        public void OpenSynDailyForm(SynDailyBaseController controller) { Show(new SynCloudForm(controller)); }

        public void OpenTargetTrendForm(TargetController controller) { Show(new TargetTrendForm(controller)); }

        public void OpenTaskItemRecordForm(InspectionItemRecordBaseController controller) { Show(new TaskItemRecordForm(controller)); }

        /// <summary>
        /// Runs through Execute.OnUIThread, sets the owner and shows the window modally. The result
        /// is true only for a DialogResult of true; false and null both give false.
        /// </summary>
        protected bool Show(Window window)
        {
            bool result = false;
            Execute.OnUIThread(() =>
            {
                window.Owner = owner();
                result = window.ShowDialog() == true;
            });
            return result;
        }
    }
}
