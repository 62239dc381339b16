/*
 * Connects the launcher window's notice interface to a LauncherController, which it creates with
 * itself as the view model. The controller can then ask questions, show errors, report success and
 * close the window through these methods. LoadCommand starts the controller's Load, and
 * ProductVersion reads the version of the WPF resource assembly.
 */
using System;

namespace PelriBex.NaviTiR.ViewModel.Login
{
    using System.Windows.Input;
    using PelriBex.NaviTiR.Base;
    using PelriBex.Navitir.Controller.ViewModel.Main;
    using PelriBex.NaviTiR.ViewModel.Login.Notice;
    using PelriBex.NaviTiR.Controller.Main;

    public class LauncherViewModel : BaseViewModel, ILauncherViewModel
    {
        private LauncherController controller;
        private ILauncherNotice viewNotice;

        public LauncherViewModel(ILauncherNotice viewNotice)
        {
            this.viewNotice = viewNotice;
            // The controller is created here with this instance, so it exists before any command
            // fires.
            controller = new LauncherController(this);
        }

        //Command事件封装
        //更新完成后加载主界面
        public ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand((obj) => { controller.Load(); });
            }
        }

        //询问
        public bool AskMessage(string message)
        {
            // Only an explicit Yes returns true. No, or any other result, returns false.
            if (viewNotice.ShowQuestion(message, MessageBoxButtonType.YesNo) == MessageBoxResult.Yes)
            {
                return true;
            }
            return false;
        }

        //关闭窗口
        public void Close()
        {
            viewNotice.CloseWindow();
        }

        //加载成功
        public void LoadSuccess()
        {
            viewNotice.LoadSuccess();
        }

        //弹出错误信息
        public void ShowErrorMsg(string message)
        {
            // The error is shown first, and then the window is closed with true as its result.
            viewNotice.ShowError(message);
            viewNotice.CloseWindow(true);
        }

        /// <summary>
        /// 产品版本号
        /// </summary>
        public string ProductVersion
        {
            get
            {
                // Gives the four-part major.minor.build.revision string that Version.ToString
                // produces.
                return System.Windows.Application.ResourceAssembly.GetName().Version.ToString();
            }
        }

        /// <summary>
        /// 更新dialog
        /// </summary>
        /// <returns></returns>
        public bool ShowUpdateDialog()
        {
            return this.viewNotice.ShowUpdateDialog();
        }
    }

}
