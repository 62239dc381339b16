/*
 * Runs application startup behind a launcher view. It checks for an application update on the
 * calling thread, so the update prompt appears first, then does the rest of the work on a started
 * task. The needUpload flag links the two steps: it is set before the task starts and read inside
 * it. The task either downloads and starts the update and closes, or checks the database
 * connection, upgrades the schema if needed, sets up storage, preloads data, and reports success
 * after at least two seconds. Each early return shows an error and skips LoadSuccess.
 */
using System;
using System.Diagnostics;
using System.Threading;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.ViewModel.Main;
using NORVAVAN.PdmIR.Application.DataBase;
using NORVAVAN.PdmIR.Application.OTA;
using NORVAVAN.PdmIR.Application.Settings;
using NORVAVAN.PdmIR.Application.Statistics.Service;

namespace PelriBex.Navitir.Controller.Main
{
    using Task = System.Threading.Tasks.Task;

    public class LauncherController
    {
        private ILauncherViewModel view;
        private bool               needUpload;

        public LauncherController(ILauncherViewModel view)
        {
            this.view = view;
        }

        /// <summary>
        /// 加载
        /// </summary>
        public void Load()
        {
            CheckAppVersion();

            Task task = new Task(InitData);
            task.Start();
        }

        private OTAService otaService = new OTAService();

        /// <summary>
        /// 检查应用版本
        /// </summary>
        private void CheckAppVersion()
        {
            // ProductVersion must parse as System.Version, with two to four dot-separated numbers,
            // or the constructor throws.
            var ret = otaService.CheckUpdate(new Version(view.ProductVersion));
            if (ret.IsSuccess && ret.Data.IsNeedUpdate)
                if (view.ShowUpdateDialog())
                    needUpload = true;
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();


            if (needUpload)
            {
                // The download result's data is passed to Process.Start, and the launcher closes
                // whether or not the download succeeded, so normal startup never runs.
                var ret = otaService.Download();
                if (ret.IsSuccess)
                    Process.Start(ret.Data);
                else
                    view.ShowErrorMsg(ret.Message);

                view.Close();
                return;
            }

            var updateDataBaseService = new UpdateDataBaseService();
            if (!updateDataBaseService.TestConnection())
            {
                view.ShowErrorMsg(LanguageUtil.GetLanguageStr("ResCannotConnect"));
                return;
            }

            var queryDbService = new QueryDabaBaseVersionService();
            if (queryDbService.CheckUpdate())
            {
                updateDataBaseService.UpdateDataBase();
                // A second version check that still reports a needed update is treated as a failed
                // upgrade. The error is shown, but startup continues.
                if (queryDbService.CheckUpdate())
                {
                    view.ShowErrorMsg(LanguageUtil.GetLanguageStr("ResDBUpgradeFailed"));
                }
            }

            var storageService = new StorageManager();
            var result         = storageService.InitStorage();
            if (!result.IsSuccess)
            {
                view.ShowErrorMsg(result.Message);
                return;
            }


            new PreLoadDataService().PreLoadData();
            stopwatch.Stop();

            //至少显示 2秒
            if (stopwatch.Elapsed.TotalMilliseconds < 2000)
            {
                // Pads the splash time. For example, work that finished in 500 ms sleeps for a
                // further 1500 ms.
                Thread.Sleep(2000 - (int)stopwatch.Elapsed.TotalMilliseconds);
            }

            view.LoadSuccess();
        }
    }
}
