using System;

namespace PelriBex.NaviTiR.Base {
    /// <summary>
    /// 窗体基础接口扩展
    /// </summary>
    public interface IBaseNotice {
        /// <summary>
        /// 关闭窗体
        /// </summary>
        void CloseWindow();

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="dialogResult">是否成功</param>
        void CloseWindow(bool dialogResult);

        /// <summary>
        /// 设置窗体关闭参数
        /// </summary>
        /// <param name="result">返回结果</param>
        void SetDialogResult(bool result);

        /// <summary>
        /// 显示成功对话框
        /// </summary>
        /// <param name="message">显示的消息</param>
        void ShowInformation(string message);

        /// <summary>
        /// 显示警告对话框
        /// </summary>
        /// <param name="message">显示的消息</param>
        void ShowWarning(string message);

        /// <summary>
        /// 显示错误对话框
        /// </summary>
        /// <param name="message">显示的消息</param>
        void ShowError(string message);

        /// <summary>
        /// 显示问题对话框
        /// </summary>
        /// <param name="message">显示的消息</param>
        /// <param name="buttonType">显示按钮</param>
        /// <returns>返回结果</returns>
        MessageBoxResult ShowQuestion(string message, MessageBoxButtonType buttonType = MessageBoxButtonType.YesNo);

        /// <summary>
        /// 显示等待窗体
        /// </summary>
        /// <param name="action">事件句柄</param>
        /// <param name="title">显示标题</param>
        /// <param name="width">窗体的宽度</param>
        void ShowWaitForm(Action action, string title, double width = 300);

        /// <summary>
        /// 显示保存文件对话框
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="title">标题</param>
        /// <param name="filter">文件过滤类型</param>
        /// <returns>返回保存的文件路径</returns>
        string ShowSaveFileDialog(string fileName, string title, string filter);

        /// <summary>
        /// 显示选择文件夹对话框
        /// </summary>
        /// <param name="directoryPath">目录路径</param>
        /// <param name="title">标题</param>
        /// <returns>返回选择的文件路径</returns>
        string ShowFolderBrowserDialog(string directoryPath, string title);
    }

    /// <summary>
    /// 弹出框类型
    /// </summary>
    public enum MessageBoxButtonType {
        /// <summary>
        /// Values are implicit, so this is 0 and each later member counts up by one. Inserting or
        /// reordering members shifts the number behind every member after it, including any value
        /// stored or cast as int.
        /// </summary>
        OK,
        /// <summary>
        /// Value 1. It pairs with the OK and Cancel members of MessageBoxResult.
        /// </summary>
        OKCancel,
        /// <summary>
        /// Value 2. This is the default set for ShowQuestion, so callers that leave out buttonType
        /// get it.
        /// </summary>
        YesNo,
        /// <summary>
        /// Value 3. It is the only three-button set here, matching the Yes, No and Cancel members
        /// of MessageBoxResult.
        /// </summary>
        YesNoCancel
    }

    /// <summary>
    /// 弹出框图标类型
    /// </summary>
    public enum MessageBoxIconType {
        /// <summary>
        /// 信息图标
        /// </summary>
        Information,
        /// <summary>
        /// 问题图标
        /// </summary>
        Question,
        /// <summary>
        /// 警告
        /// </summary>
        Warning,
        /// <summary>
        /// 错误
        /// </summary>
        Error
    }

    /// <summary>
    /// 弹出框返回值
    /// </summary>
    public enum MessageBoxResult {
        /// <summary>
        /// 确定
        /// </summary>
        OK,
        /// <summary>
        /// 取消
        /// </summary>
        Cancel,
        /// <summary>
        /// 是
        /// </summary>
        Yes,
        /// <summary>
        /// 否
        /// </summary>
        No
    }
}
