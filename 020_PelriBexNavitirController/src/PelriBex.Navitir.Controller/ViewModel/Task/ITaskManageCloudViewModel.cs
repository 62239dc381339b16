using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.VO.Task;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.ViewModel.Task
{
    /// <summary>
    ///云端任务管理界面视图模型接口
    /// </summary>
    public interface ITaskManageCloudViewModel
    {
        /// <summary>
        /// Write-only and found only on the cloud view model: the controller pushes the login state
        /// to the view but never reads it back. The local and main task views have no such property
        /// and instead offer ShowUnLoginNotify and ShowLoginForm.
        /// </summary>
        bool LoginState { set; }
        /// <summary>
        ///任务队列集合（获取）
        /// </summary>
        List<TaskVO> TaskList { set; }

        /// <summary>
        /// 已勾选的任务队列（获取）
        /// </summary>
        List<TaskVO> CheckedTaskList { get; }

        /// <summary>
        /// 当前选择的任务队列项目
        /// </summary>
        TaskVO SelectedTaskItem { get; }

        /// <summary>
        /// 筛选文本
        /// </summary>
        string SearchText { get; }



        /// <summary>
        /// 显示询问对话框
        /// </summary>
        /// <param name="confirmText">询问内容</param>
        /// <returns>确认(true),取消(false)</returns>
        bool ShowConfirmDialog(string confirmText);

        /// <summary>
        /// 显示错误消息框
        /// </summary>
        /// <param name="message">错误消息</param>
        void ShowErrorMessage(string message);

        /// <summary>
        /// 显示提示消息框
        /// </summary>
        /// <param name="message">提示消息</param>
        void ShowNotifyMessage(string message);

        /// <summary>
        /// 显示下载表单
        /// </summary>
        void ShowDownloadForm(TaskDownloadController taskDownloadController);

        /// <summary>
        /// 显示跟随任务窗体
        /// </summary>
        void ShowSynTaskForm(SynTaskBaseController controller);
    }
}
