using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.VO.Task;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.ViewModel.Task
{
    /// <summary>
    /// 任务管理窗口视图模型接口
    /// </summary>
    public interface ITaskMainViewModel
    {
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
        /// 显示用户未登录云端通知
        /// </summary>
        /// <returns>取是否由开登陆界面</returns>
        bool ShowUnLoginNotify();

        /// <summary>
        /// 显示登录界面窗口
        /// </summary>
        bool ShowLoginForm();

        /// <summary>
        /// 用户请求上传任务数据
        /// </summary>
        /// <param name="controller">任务队列上传控制器</param>
        void ShowTaskUploadForm(TaskUploadController controller);

        /// <summary>
        /// 显示询问对话框
        /// </summary>
        /// <param name="confirmText">询问内容</param>
        /// <returns>确认(true),取消(false)</returns>
        bool ShowConfirmDialog(string confirmText);
    }
}
