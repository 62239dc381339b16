using PelriBex.LanguageUtils;
using PelriBex.NaviTiR.Base;
using System;
using System.Windows;

namespace PelriBex.NaviTiR
{
    /// <summary>
    /// Base user control that gives derived views message boxes, a modal wait form and file or
    /// folder pickers, with the host window in PWindow as owner. Message boxes are raised through
    /// Execute.OnUIThread and take their owner from curentWindow, which prefers an active wait
    /// form. After each message, ActiveForm reactivates PWindow and drops the wait-form reference,
    /// so later messages are owned by PWindow. Derived constructors assign PWindow; it must be set
    /// before ShowWaitForm for the wait form to get an owner.
    /// </summary>
    public class BaseUserControl : System.Windows.Controls.UserControl, IBaseNotice
    {
        /// <summary>
        /// Host window assigned by derived controls. It owns the wait form and, through
        /// curentWindow, the message boxes.
        /// </summary>
        public Window PWindow;

        /// <summary>
        /// 当前窗口
        /// </summary>
        public Window curentWindow
        {
            get
            {
                // An active wait form wins, so a message raised while the wait form has focus is
                // owned by it. Otherwise the result is null when PWindow exists but is not active,
                // and PWindow itself (null if unset) in the remaining cases.
                if (waitForm != null && waitForm.IsActive)
                    return waitForm;
                else
                {
                    if (PWindow != null && !PWindow.IsActive)
                        return null;
                    return PWindow;
                }
            }
        }

        /// <summary>
        /// 等待窗口
        /// </summary>
        private Controls.WaitForm waitForm;

        /// <summary>
        /// 窗体关闭
        /// </summary>
        public void CloseWindow()
        {
        }

        public void CloseWindow(bool dialogResult)
        {
        }

        public void SetDialogResult(bool result)
        {
        }

        /// <summary>
        /// 弹出消息窗口-信息
        /// </summary>
        public void ShowInformation(string message)
        {
            Execute.OnUIThread(() =>
            {
                MessageBoxExt.ShowMessage(curentWindow, message, LanguageUtil.GetLanguageStr("ResReminder"), MessageBoxButtonType.OK, MessageBoxIconType.Information);
                ActiveForm();
            });
        }

        /// <summary>
        /// 弹出消息窗口-警告
        /// </summary>
        public void ShowWarning(string message)
        {
            Execute.OnUIThread(() =>
            {
                MessageBoxExt.ShowMessage(curentWindow, message, LanguageUtil.GetLanguageStr("ResWarning"), MessageBoxButtonType.OK, MessageBoxIconType.Warning);
                ActiveForm();
            });
        }

        /// <summary>
        /// 弹出消息窗口-错误
        /// </summary>
        /// <param name="message"></param>
        public void ShowError(string message)
        {
            Execute.OnUIThread(() =>
            {
                MessageBoxExt.ShowMessage(curentWindow, message.ToString(), LanguageUtil.GetLanguageStr("ResError"), MessageBoxButtonType.OK, MessageBoxIconType.Error);
                ActiveForm();
            });
        }

        /// <summary>
        /// 弹出消息框-询问
        /// </summary>
        /// <param name="message">询问内容</param>
        /// <param name="buttonType">按钮类型</param>
        public Base.MessageBoxResult ShowQuestion(string message, MessageBoxButtonType buttonType = MessageBoxButtonType.YesNo)
        {
            string caption = LanguageUtil.GetLanguageStr("ResAsking");
            // Cancel is returned if the delegate has not assigned a result by the time OnUIThread
            // returns.
            Base.MessageBoxResult result = Base.MessageBoxResult.Cancel;
            Execute.OnUIThread(() =>
            {
                result = MessageBoxExt.ShowMessage(curentWindow, message, caption, buttonType, MessageBoxIconType.Question);
                ActiveForm();
            });

            return result;
        }

        public void ShowWaitForm(Action action, string title, double width = 300)
        {
            // The reference is kept so curentWindow can hand the form out as owner of messages
            // raised while it is open; ShowDialog below blocks until it closes.
            waitForm = new Controls.WaitForm(() => action(), false);
            waitForm.Owner = PWindow;
            waitForm.Width = width;
            waitForm.Message = title;
            waitForm.ShowDialog();
        }

        /// <summary>
        /// 弹出另存为框
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="title"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public string ShowSaveFileDialog(string fileName, string title, string filter)
        {
            //弹出对话框
            Microsoft.Win32.SaveFileDialog saveDialog = new Microsoft.Win32.SaveFileDialog();
            saveDialog.Filter = filter;
            saveDialog.FileName = fileName;
            saveDialog.Title = title;
            if (saveDialog.ShowDialog() == true)
            {
                return saveDialog.FileName;
            }

            // Cancelling the dialog yields an empty string, not null.
            return "";
        }

        /// <summary>
        /// 弹出文件夹选择框
        /// </summary>
        /// <param name="directoryPath"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public string ShowFolderBrowserDialog(string directoryPath, string title)
        {
            Controls.FileBorserDialog.CFolderBrowserDialog selectPathDialog = new Controls.FileBorserDialog.CFolderBrowserDialog();
            selectPathDialog.DirectoryPath = directoryPath;
            selectPathDialog.Title = title;
            // Any result other than OK, including cancel, yields string.Empty.
            if (selectPathDialog.ShowDialog(null) == System.Windows.Forms.DialogResult.OK)
            {
                return selectPathDialog.DirectoryPath;
            }
            return string.Empty;
        }

        public void ShowMessageWaitForm(string message, string title, MessageBoxButtonType messageBoxButtonType, MessageBoxIconType messageBoxIconType)
        {
            Execute.OnUIThread(() =>
            {
                MessageBoxExt.ShowMessage(curentWindow, message, title, messageBoxButtonType, messageBoxIconType);
                ActiveForm();
            });
        }

        /// <summary>
        /// 激活窗体
        /// </summary>
        private void ActiveForm()
        {
            // Gives focus back to the host window after a message box closes.
            if(PWindow != null)
                PWindow.Activate();
            // With the field cleared, a later message is owned by PWindow even if the wait form is
            // still open.
            waitForm = null;
        }
    }
}
