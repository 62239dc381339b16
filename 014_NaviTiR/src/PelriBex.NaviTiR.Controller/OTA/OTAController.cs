/*
 * Drives the update dialog. LoadData asks the update service whether a newer build exists for the
 * configured bundle and the view's product version, and keeps the version name and download
 * config. Update depends on a successful LoadData: it uses those fields to download the installer
 * into the user's Personal folder and then hands the file path to the view. When no update is
 * found or the check fails, the form is closed.
 */
using PelriBex.Navitir.Controller.ViewModel.Helper;
using PelriBex.Navitir.Controller.VO.Helper;
using PelriBex.LanguageUtils;
using PelriBex.OTA.Api;
using PelriBex.XCloud.Infrastructure.Log;
using System;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace PelriBex.NaviTiR.Controller.OTA
{

    public class OTAController
    {

        //
        // @ 摘要
        //   设置视图对象。
        //
        protected IOTAViewModel view;

        private PelriBex.OTA.Model.CheckUpdateResultConfig checkUpdateResultConfig;

        private string versionName;

        /// <summary>
        /// The field initializer reads the OTACloud app setting when the controller is constructed.
        /// </summary>
        private OSSCloudApiImpl otaService = new OSSCloudApiImpl(ConfigurationManager.AppSettings["OTACloud"]);

        public void BindView(IOTAViewModel view)
        {
            this.view = view;
        }

        //
        // @ 摘要
        //   图框加载方法。
        //
        public void LoadData()
        {
            string bundle = ConfigurationManager.AppSettings["BundleID"];
            // new Version parses the view's product version string, so it must be a valid dotted
            // version.
            var checkResult = otaService.CheckUpdate(new Version(view.ProductVersion), bundle);

            if (checkResult.IsSuccess)
            {
                var result = checkResult.Data;
                if (result.HasNew)
                {
                    versionName = result.VersionName;
                    checkUpdateResultConfig = result.DownloadConfig;

                    VersionVO versionVO = new VersionVO();
                    // The displayed version joins name and code, so name "2.1" and code 37 give
                    // "2.1.37".
                    versionVO.Version = result.VersionName + "." + result.VersionCode.ToString();
                    versionVO.Log = result.Description;
                    versionVO.Size = result.Size.ToString();

                    view.LoadVersionInfo(versionVO);
                }
                else
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResHaveNewVersion"));

                    view.CloseForm();
                }
            }
            else
            {
                // On a failed check, the service message is logged and the user sees only a
                // generic localized message before the form closes.
                Logger.Error("CheckAppVersion：" + checkResult.Message);

                view.ShowMessage(LanguageUtil.GetLanguageStr("ResCheckUpdateError"));
                view.CloseForm();
            }


        }

        public void Update()
        {
            // The file name is the entry assembly name plus the kept version name: entry assembly
            // App and version 2.1 give App_2.1.exe.
            string fileName = Assembly.GetEntryAssembly().GetName().Name + "_" + versionName + ".exe";
            string savePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), fileName);

            var result = otaService.DownloadUpgradePackage(checkUpdateResultConfig, savePath);

            if (result.IsSuccess)
            {
                view.InstallPackage(savePath);

            }
            else
            {
                // On a failed download, the service's own message is shown and nothing is
                // installed.
                view.ShowMessage(result.Message);
            }
        }

    }
}
