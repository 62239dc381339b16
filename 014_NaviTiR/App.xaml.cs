/*
 * Runs startup in a fixed order. It initializes the system manager, applies the system language
 * and shows the launcher dialog. It then registers a super user on first run or logs in, and only
 * after that starts the system, both ApiManager services and the main window. A failure at the
 * launcher or at login shuts the application down before any service starts. OnExit stops the same
 * services through StopSystem.
 */
using System.Windows;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.User;
using PelriBex.Navitir.Config.NaviTiR;
using PelriBex.NaviTiR.Controller.Setting;
using PelriBex.NaviTiR.View;
using PelriBex.NaviTiR.View.Login;

namespace PelriBex.NaviTiR
{
    /// <summary>
    /// App.xaml 的交互逻辑：启动界面 → 注册超级用户或登录 → 主窗体
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            SystemManager.Initialize(new NaviTiRConfiguration());
            new SettingController().SetSysLang();

            //启动界面：版本检查、数据库创建/升级、存储、预加载；成功后隐藏自己
            var launcher = new LauncherForm();
            // Blocks until the launcher closes; an incomplete launch ends the app before any login
            // window appears.
            launcher.ShowDialog();
            if (!launcher.IsComplated)
            {
                this.Shutdown();
                return;
            }

            //第一次运行注册超级用户，否则登录
            bool logined = QueryUserService.GetInstance().IsSuperUserExist() ? LoginForm.OpenDialog() : RegisterSuperUserForm.OpenDialog();
            if (!logined)
            {
                LauncherFmVar.window?.Close();
                this.Shutdown();
                return;
            }

            SystemManager.StartSystem();
            PelriBex.Navitir.WebApi.ApiManager.AutoStart();
            PelriBex.Navitir.WebApp.ApiManager.AutoStart();

            this.MainWindow = new MainForm();
            // From here on, closing the main window ends the application.
            this.ShutdownMode = ShutdownMode.OnMainWindowClose;
            this.MainWindow.Show();
            LauncherFmVar.window?.Close();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            StopSystem();
            base.OnExit(e);
        }

        /// <summary>
        /// 停止设备检测和本地Web服务（程序退出时）
        /// </summary>
        public static void StopSystem()
        {
            // Also called from OnExit. The system manager stops first, then both web API managers.
            SystemManager.Stop();
            PelriBex.Navitir.WebApi.ApiManager.Stop();
            PelriBex.Navitir.WebApp.ApiManager.Stop();
        }
    }
}
