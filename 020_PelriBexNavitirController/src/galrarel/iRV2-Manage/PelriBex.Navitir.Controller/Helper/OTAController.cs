/*
 * Runs an update dialog whose view must first be supplied through BindView, since every other
 * method calls it. LoadData checks the view's product version with the service and either passes
 * the package details to the view or shows a message and closes it. Update downloads and hands the
 * result to the view to install.
 */
using PelriBex.Navitir.Controller.ViewModel.Helper;
using PelriBex.Navitir.Controller.VO.Helper;
using PelriBex.LanguageUtils;
using PelriBex.XCloud.Infrastructure.Log;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.OTA;
using NORVAVAN.PdmIR.Application.OTA.DTO;
using System;

namespace PelriBex.Navitir.Controller.Helper
{
    public class OTAController
    {
        OTAService otaService = new OTAService();

        protected IOTAViewModel view;

        UpgradePackageDTO upgradePackageDTO;

        public void BindView(IOTAViewModel view)
        {
            this.view = view;
        }

        public void LoadData()
        {
            // The Version constructor throws if ProductVersion does not parse: "1.2.3" parses,
            // while "abc" or an empty string does not.
            var result = otaService.CheckUpdate(new Version(view.ProductVersion));

            if (result.IsSuccess)
            {
                CheckUpdateResultDTO checkResult = result.Data;
                if (checkResult.IsNeedUpdate)
                {
                    upgradePackageDTO = checkResult.UpgradePackage;

                    VersionVO versionVO = new VersionVO();
                    versionVO.Version = upgradePackageDTO.Version;
                    versionVO.Log = upgradePackageDTO.Log;
                    versionVO.Size = upgradePackageDTO.Size;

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
                // The service's message goes only to the log; the user sees the localized error
                // text.
                Logger.Error("CheckAppVersion：" + result.Message);
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResCheckUpdateError"));
                view.CloseForm();
            }
        }

        public void Update()
        {
            var result = otaService.Download();
            if (result.IsSuccess)
            {
                view.InstallPackage(result.Data);
            }
            else
            {
                // On a download failure the raw service message is shown, not a localized one.
                view.ShowMessage(result.Message);
            }
        }
    }
}
