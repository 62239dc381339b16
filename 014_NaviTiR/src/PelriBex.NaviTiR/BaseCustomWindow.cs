/*
 * A WPF window base class that shows user notices (information, warning, error and question)
 * through MessageBoxExt on the UI thread, runs work inside a modal WaitForm, and wraps the
 * save-file and folder-browser dialogs. The waitForm field is shared state. ShowWaitForm sets it
 * while its dialog is open. The notice methods hide it before a message box and show it again
 * afterwards, and curentWindow makes it the message owner while it is active. ActiveForm then
 * reactivates this window and clears the field.
 */
using PelriBex.Navitir.BaseUIV2.Controls;
using PelriBex.Navitir.Config;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Controls;
using PelriBex.NaviTiR.Controls.FileBorserDialog;
using PelriBex.NaviTiR.Utils;
using PelriBex.LanguageUtils;
using Microsoft.WindowsAPICodePack.Dialogs;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PelriBex.NaviTiR
{
    public class BaseCustomWindow : CustomWindow, IBaseNotice
    {
        /// <summary>
        /// Non-null only between ShowWaitForm creating the form and its dialog returning.
        /// ActiveForm also resets it after any notice, so later notices in the same wait neither
        /// hide nor re-show it.
        /// </summary>
        private WaitForm waitForm;
        /// <summary>
        /// close window
        /// </summary>
        public new void CloseWindow()
        {
            Execute.OnUIThread(() =>
            {
                try
                {
                    // Closes every application window owned by this one before closing itself. If
                    // any Close throws, the rest of the loop and this.Close are skipped, and the
                    // exception is swallowed.
                    foreach (Window window in Application.Current.Windows)
                    {
                        if (window.Owner == this)
                        {
                            window.Close();
                        }
                    }
                    this.Close();
                }
                catch (Exception ex)
                {
                }
            });
        }

        /// <summary>
        /// close window with boolean dialog result
        /// </summary>
        /// <param name="dialogResult"></param>
        public void CloseWindow(bool dialogResult)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it. WPF throws if the
            // window was not shown modally. SetDialogResult below does the same thing.
            Execute.OnUIThread(() =>
            {
                this.DialogResult = dialogResult;
            });
        }

        /// <summary>
        /// Set DialogsResult With result
        /// </summary>
        /// <param name="result"></param>
        public void SetDialogResult(bool result)
        {
            Execute.OnUIThread(() =>
            {
                this.DialogResult = result;
            });
        }

        /// <summary>
        /// Show information message
        /// </summary>
        /// <param name="message"></param>
        public void ShowInformation(string message)
        {
            Execute.OnUIThread(() =>
            {
                // The wait form is hidden while the box is up and made visible again once it
                // returns. The box's owner comes from curentWindow.
                WaitFormHidden();
                MessageBoxExt.ShowMessage(curentWindow, message, PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResReminder"), MessageBoxButtonType.OK, MessageBoxIconType.Information);
                WaitFormShow();
                ActiveForm();
            });
        }

        /// <summary>
        /// Show warning message
        /// </summary>
        /// <param name="message"></param>
        public void ShowWarning(string message)
        {
            Execute.OnUIThread(() =>
            {
                WaitFormHidden();
                MessageBoxExt.ShowMessage(curentWindow, message, PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResWarning"), MessageBoxButtonType.OK, MessageBoxIconType.Warning);
                WaitFormShow();
                ActiveForm();
            });
        }

        /// <summary>
        /// Show error message
        /// </summary>
        /// <param name="message"></param>
        public void ShowError(string message)
        {
            Execute.OnUIThread(() =>
            {
                WaitFormHidden();
                MessageBoxExt.ShowMessage(curentWindow, message.ToString(), PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResError"), MessageBoxButtonType.OK, MessageBoxIconType.Error);
                WaitFormShow();
                ActiveForm();
            });
        }

        /// <summary>
        /// Show question message
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public Base.MessageBoxResult ShowQuestion(string message, MessageBoxButtonType buttonType = MessageBoxButtonType.YesNo)
        {
            // The caption is read before dispatching. The result stays Cancel unless the lambda
            // has run by the time the method returns.
            string caption = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResAsking");
            Base.MessageBoxResult messageBoxResult = Base.MessageBoxResult.Cancel;
            Execute.OnUIThread(() =>
            {
                WaitFormHidden();
                messageBoxResult = MessageBoxExt.ShowMessage(curentWindow, message, caption, buttonType, MessageBoxIconType.Question);
                WaitFormShow();
                ActiveForm();
            });
            return messageBoxResult;
        }

        public void ShowWaitForm(Action action, string title, double width = 300)
        {
            // ShowDialog blocks until the WaitForm closes. When the action runs and when the form
            // closes are decided inside WaitForm.
            waitForm = new WaitForm(() =>
            {
                action();
            });
            waitForm.Owner = this;
            waitForm.Width = width;
            waitForm.Message = title;
            waitForm.ShowDialog();
            // Clearing the field makes curentWindow fall back to this window.
            waitForm = null;
        }

        /// <summary>
        /// Save file dialog
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="title"></param>
        /// <param name="filter"></param>
        public string ShowSaveFileDialog(string fileName, string title, string filter)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = filter;
            saveFileDialog.FileName = fileName;
            saveFileDialog.Title = title;
            // ShowDialog returns bool?, so both false and null count as cancelled and yield an
            // empty string.
            var r = saveFileDialog.ShowDialog();
            if (r == true)
            {
                return saveFileDialog.FileName;
            }
            return "";
        }

        /// <summary>
        /// show folder browser dialog
        /// </summary>
        /// <param name="directoryPath"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public string ShowFolderBrowserDialog(string directoryPath, string title)
        {
            CFolderBrowserDialog dialog = new CFolderBrowserDialog();
            dialog.DirectoryPath = directoryPath;
            dialog.Title = title;
            // Any result other than OK returns string.Empty rather than the preset path.
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return dialog.DirectoryPath;
            }
            return string.Empty;
        }

        public Window curentWindow
        {
            get
            {
                // For example, while ShowWaitForm's dialog is open and active, message boxes are
                // owned by the wait form. Otherwise they are owned by this window.
                if (waitForm != null && waitForm.IsActive)
                {
                    return waitForm;
                }
                return this;
            }
        }

        private void ActiveForm()
        {
            // Runs after every notice, which is why waitForm ends up null once any message has
            // been shown.
            this.Activate();
            waitForm = null;
        }

        protected override void ShutDown(object sender)
        {
            // Only a MainForm sender ends the whole process, with exit code 0. Any other sender
            // closes just this window.
            if (sender is View.MainForm)
            {
                Environment.Exit(0);
            }
            else
            {
                this.Close();
            }
        }

        private void WaitFormShow()
        {
            // Does nothing when no wait form is recorded, as with WaitFormHidden.
            if (waitForm != null)
            {
                waitForm.Visibility = Visibility.Visible;
            }
        }

        private void WaitFormHidden()
        {
            if (waitForm != null)
            {
                waitForm.Visibility = Visibility.Hidden;
            }
        }
    }
}
