/*
 * Runs application start-up: a synchronous update check that may ask the user, then a background
 * task that either downloads and launches the new installer or prepares the database and storage
 * before reporting success. CheckAppVersion keeps an accepted update in needUpload, versionName
 * and checkUpdateResultConfig, which InitData reads, so the check must finish before the task
 * starts. Start-up is padded to at least two seconds before LoadSuccess.
 */
using PelriBex.Navitir.Controller.ViewModel.Main;
using PelriBex.XCloud.Infrastructure.Log;
using PelriBex.LanguageUtils;
using PelriBex.OTA.Model;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.DataBase;
using NORVAVAN.PdmIR.Application.Settings;
using NORVAVAN.PdmIR.Application.Statistics.Service;
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace PelriBex.NaviTiR.Controller.Main
{
    public class LauncherController
    {
        ILauncherViewModel view;
        /// <summary>
        /// 是否升级
        /// </summary>
        private bool needUpload;

        /// <summary>
        /// 升级包版本
        /// </summary>
        private string versionName;

        /// <summary>
        /// 升级配置
        /// </summary>
        private CheckUpdateResultConfig checkUpdateResultConfig;

        /// <summary>
        /// Set only when a forced update is declined; Load then skips initialisation.
        /// </summary>
        private bool exitApp;

        /// <summary>
        /// The update endpoint comes from the OTACloud application setting, read when the
        /// controller is created.
        /// </summary>
        private PelriBex.OTA.Api.OSSCloudApiImpl otaService = new PelriBex.OTA.Api.OSSCloudApiImpl(ConfigurationManager.AppSettings["OTACloud"]);

        public LauncherController(ILauncherViewModel view)
        {
            this.view = view;
        }

        public void Load()
        {
            CheckAppVersion();
            if (exitApp)
            {
                return;
            }

            // InitData runs on a started Task, so Load returns without waiting for it.
            Task task = new Task(InitData);
            task.Start();
        }

        private void CheckAppVersion()
        {
            string bundleId = ConfigurationManager.AppSettings["BundleID"];
            var result = otaService.CheckUpdate(new Version(view.ProductVersion), bundleId);
            if (result.IsSuccess)
            {
                var data = result.Data;
                // Declining an optional update simply continues start-up; declining a forced one
                // closes the view.
                if (data.HasNew)
                {
                    if (view.ShowUpdateDialog())
                    {
                        this.needUpload = true;
                        this.checkUpdateResultConfig = data.DownloadConfig;
                        this.versionName = data.VersionName;
                    }
                    else
                    {
                        if (data.Force)
                        {
                            //退出程序
                            exitApp = true;
                            view.Close();
                        }
                    }
                }
            }
            else
            {
                // A failed check is only logged, and start-up goes on as if no update exists.
                Logger.Error("CheckAppVersion：" + result.Message);
            }
        }

        private void InitData()
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            if (needUpload)
            {
                // The installer is saved under the entry assembly's name, an underscore and the
                // version name, in the user's Personal folder.
                string exeName = Assembly.GetEntryAssembly().GetName().Name + "_" + versionName + ".exe";
                string outFile = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal), exeName);

                //新的OTA升级
                var result = otaService.DownloadUpgradePackage(checkUpdateResultConfig, outFile);
                if (result.IsSuccess)
                {
                    System.Diagnostics.Process.Start(outFile);
                }
                else
                {
                    view.ShowErrorMsg(result.Message);
                }
                // The view closes whether or not the download worked, and the database steps are
                // skipped.
                view.Close();
                return;
            }


            #region 数据库升级、启动存储
            UpdateDataBaseService dbUpdateService = new UpdateDataBaseService();
            // Without a database connection start-up stops here and LoadSuccess is never called.
            if (!dbUpdateService.TestConnection())
            {
                view.ShowErrorMsg(LanguageUtil.GetLanguageStr("ResCannotConnect"));
                return;
            }

            QueryDabaBaseVersionService queryDabaBaseVersionService = new QueryDabaBaseVersionService();
            // CheckUpdate is asked again after upgrading; if it still reports a pending upgrade an
            // error is shown, yet start-up continues.
            if (queryDabaBaseVersionService.CheckUpdate())
            {
                dbUpdateService.UpdateDataBase();
                if (queryDabaBaseVersionService.CheckUpdate())
                {
                    view.ShowErrorMsg(LanguageUtil.GetLanguageStr("ResDBUpgradeFailed"));
                }
            }

            StorageManager storageManager = new StorageManager();
            var result2 = storageManager.InitStorage();
            if (!result2.IsSuccess)
            {
                view.ShowErrorMsg(result2.Message);
                return;
            }

            PreLoadDataService preLoadDataService = new PreLoadDataService();
            preLoadDataService.PreLoadData();

            #endregion
            stopwatch.Stop();
            // Pads the run to two seconds: after 700 ms it sleeps 1300 ms, and longer runs don't
            // wait.
            if (stopwatch.Elapsed.TotalMilliseconds < 2000)
            {
                Thread.Sleep(2000 - (int)stopwatch.Elapsed.TotalMilliseconds);
            }
            view.LoadSuccess();
        }
    }
}
