/*
 * Edits the ports of the Web API and the web site. Load shows the stored ports, falling back to
 * each manager's URL_PORT default when no settings exist or a stored port is 0. Save validates
 * both texts, stores them, stops both services and tells the user to restart, returning whether it
 * saved.
 */
using PelriBex.Navitir.Controller.ViewModel.Service;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application.Settings;
using System.Text.RegularExpressions;

namespace PelriBex.Navitir.Controller.Service
{
    public class APIServicePortController
    {

        IAPIServicePortViewModel view;
        public APIServicePortController(IAPIServicePortViewModel view)
        {
            this.view = view;
        }
        public void Load()
        {
            var portDTO = NORVAVAN.PdmIR.Application.Settings.SystemSettings.GetInstance().GetWebApiPort();
            if (portDTO == null)
            {
                view.APIPort = PelriBex.Navitir.WebApi.ApiManager.URL_PORT;
                view.WebSitePort = PelriBex.Navitir.WebApp.ApiManager.URL_PORT;
            }
            else
            {
                // A stored 0 means unset: ApiPort 0 shows the default, while ApiPort 9000 shows
                // "9000".
                view.APIPort = portDTO.ApiPort == 0 ? PelriBex.Navitir.WebApi.ApiManager.URL_PORT : portDTO.ApiPort.ToString();
                view.WebSitePort = portDTO.WebSitePort == 0 ? PelriBex.Navitir.WebApp.ApiManager.URL_PORT : portDTO.WebSitePort.ToString();
            }
        }
        public bool Save()
        {
            // Only digits pass, so a sign or a blank is rejected before int.Parse. Checks run in
            // the order API digits, API range, site digits, site range; the first failure shows
            // its message and returns false.
            if (!Regex.IsMatch(view.APIPort.ToString(), "^[0-9]+$", RegexOptions.IgnoreCase))
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResPortNeedInteger"));
                return false;
            }
            if (int.Parse(view.APIPort) < 0 || int.Parse(view.APIPort) > 65535)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResPort0And65535"));
                return false;
            }

            if (!Regex.IsMatch(view.WebSitePort.ToString(), "^[0-9]+$", RegexOptions.IgnoreCase))
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResPortNeedInteger"));
                return false;
            }
            if (int.Parse(view.WebSitePort) < 0 || int.Parse(view.WebSitePort) > 65535)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResPort0And65535"));
                return false;
            }

            var portDTO = new NORVAVAN.PdmIR.Application.Settings.ValObject.WebApiPortDTO()
            {
                ApiPort = int.Parse(view.APIPort),
                WebSitePort = int.Parse(view.WebSitePort)
            };
            NORVAVAN.PdmIR.Application.Settings.SystemSettings.GetInstance().SetWebApiPort(portDTO);
            // Both services are stopped so the new ports take effect only on their next start.
            PelriBex.Navitir.WebApi.ApiManager.Stop();
            PelriBex.Navitir.WebApp.ApiManager.Stop();
            view.ShowMessage(LanguageUtil.GetLanguageStr("ResRestartService"));
            return true;
        }
    }
}
