/*
 * Drives the screen that starts, stops and reports on two local services: the Web API handled by
 * ApiManager and the web site handled by PelriBex.Navitir.WebApp.ApiManager. LoadData rebuilds the
 * URL list from both managers and shows the combined running state, the configured start time and
 * the auto-start flag. Start first checks that API clients can be queried, then tries each service
 * in turn. When a first start fails, it falls back to an admin-permission batch step and a second
 * attempt. Stop and Start both end with LoadData so the view reflects the new state, and the view
 * must be bound before any other call.
 */
using PelriBex.Navitir.Controller.ViewModel.Service;
using PelriBex.Navitir.Controller.VO.Service;
using PelriBex.Navitir.WebApi;
using NORVAVAN.PdmIR.Application.Settings.ValObject;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using PelriBex.Navitir.Controller.Utils;
using NORVAVAN.PdmIR.Application.Settings;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.WebApi.DTO;
using NORVAVAN.PdmIR.Application.WebApi.Service;
using NORVAVAN.PdmIR.Application.Report.Service;
using NORVAVAN.PdmIR.Application.Report.Request;
using PelriBex.LanguageUtils;

namespace PelriBex.Navitir.Controller.Service
{
    public class APIServiceController
    {
        /// <summary>
        /// Replaced with a new list on every GetList and Start; SetUrlList appends to whichever
        /// instance is current.
        /// </summary>
        private List<ServiceUrlVO> serviceUrlVOList = new List<ServiceUrlVO>();
        protected IAPIServiceViewModel view;
        public void BindView(IAPIServiceViewModel model)
        {
            view = model;

        }

        public void LoadData()
        {
            view.ServiceUrlList = GetList();
            WebApiInfoDTO webApi = ApiManager.GetWebApiConfig();
            var vo = new APIServiceConfigVO()
            {
                IsRunning = ApiManager.IsRunning && PelriBex.Navitir.WebApp.ApiManager.IsRunning,
                StartDateTime = DateTime.Parse(webApi.StartTime),
                AutoStartEnable = webApi.IsAutoStartEnable
            };
            view.ServiceConfig = vo;
        }

        private List<ServiceUrlVO> GetList()
        {
            serviceUrlVOList = new List<ServiceUrlVO>();
            List<string> urlList = ApiManager.GetApiUrlList();
            // The Web API URLs come first, then the web site URLs, each tagged with its own
            // manager's state.
            SetUrlList(urlList, ApiManager.IsStartError, ApiManager.StartErrorMsg, ApiManager.IsRunning);

            //WebSite
            List<string> urlListWebSite = PelriBex.Navitir.WebApp.ApiManager.GetApiUrlList();
            SetUrlList(urlListWebSite, PelriBex.Navitir.WebApp.ApiManager.IsStartError, PelriBex.Navitir.WebApp.ApiManager.StartErrorMsg, PelriBex.Navitir.WebApp.ApiManager.IsRunning);

            return serviceUrlVOList;
        }
        void SetUrlList(List<string> urlList, bool IsStartError, string msg, bool isRuning)
        {
            urlList.ForEach(a =>
            {
                var item = new ServiceUrlVO() { Url = a };
                // A start error outranks the running flag: such URLs show the failure status with
                // the error message. Otherwise they show started or not started.
                if (IsStartError)
                {
                    item.StartStatus = StartStatus.启动失败;
                    item.Content = msg;
                }
                else
                {
                    if (isRuning)
                    {
                        item.StartStatus = StartStatus.成功启动;
                    }
                    else
                    {
                        item.StartStatus = StartStatus.未启动;
                    }
                }
                serviceUrlVOList.Add(item);
            });
        }


        public void Start()
        {
            serviceUrlVOList = new List<ServiceUrlVO>();
            AppServiceResult<List<APIClientDTO>> result = new QueryAPIClientService().QueryList();
            // Without a readable API client list nothing is started; the error is shown and the
            // app management form is opened instead.
            if (!result.IsSuccess)
            {
                view.ShowErrorMessage(LanguageUtil.GetLanguageStr("ResCantStartService").Replace("{0}", result.Message));
                view.ShowAppManageForm();
                return;
            }
            // success becomes true if either service starts, on the first try or after the
            // permission step. The error at the end therefore appears only when both fail.
            bool success = false;
            if (!ApiManager.Start())
            {
                // The second attempt is made only if the user confirms and the batch file run
                // reports success.
                if (RequestAdministratorPermission())
                {
                    if (ApiManager.Start())
                    {
                        success = true;
                    }
                }
            }
            else
            {
                success = true;
            }
            if (!PelriBex.Navitir.WebApp.ApiManager.Start())
            {
                if (RequestAdministratorPermissionWebSite())
                {
                    if (PelriBex.Navitir.WebApp.ApiManager.Start())
                    {
                        success = true;
                    }
                }
            }
            else
            {
                success = true;
            }

            LoadData();
            if (!success)
            {
                view.ShowErrorMessage(LanguageUtil.GetLanguageStr("ResStartServiceError"));
            }
        }

        public void Stop()
        {
            ApiManager.Stop();
            PelriBex.Navitir.WebApp.ApiManager.Stop();
            LoadData();
        }

        private bool RequestAdministratorPermission()
        {
            if (view.ShowConfirmDialog(LanguageUtil.GetLanguageStr("ResNeedGetAdminJur")))
            {
                string port = ApiManager.StartPort;
                // The batch file is written next to the executable with the port in its name, so
                // port 8080 gives RAP8080.bat. It is then run, and its result decides the return
                // value.
                var batfile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RAP" + port + ".bat");
                BatUtils.WritePortBatFile(port, batfile);
                return CmdUtils.RunBatFile(batfile);
            }
            // Declining the dialog returns false, so Start skips the retry for this service.
            return false;
        }
        private bool RequestAdministratorPermissionWebSite()
        {
            if (view.ShowConfirmDialog(LanguageUtil.GetLanguageStr("ResNeedGetAdminJur")))
            {
                string port = PelriBex.Navitir.WebApp.ApiManager.StartPort;
                var batfile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RAP" + port + ".bat");
                BatUtils.WritePortBatFile(port, batfile);
                return CmdUtils.RunBatFile(batfile);
            }
            return false;
        }


        public void SetAutoStart()
        {
            WebApiInfoDTO webApi = SystemSettings.GetInstance().GetWebApiInfo();
            // Settings are written only when the view's flag differs from the stored one.
            if (webApi.IsAutoStartEnable != view.AutoStart)
            {
                webApi.IsAutoStartEnable = view.AutoStart;
                SystemSettings.GetInstance().SetWebApiInfo(webApi);
            }
        }
    }
}
