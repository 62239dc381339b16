/*
 * Starts and stops one self-hosted OWIN web host that runs Startup, keeping its handle in a static
 * field that IsRunning, Start and Stop all share. The port comes from system settings, falling
 * back to 9001. Start records a failure in IsStartError and StartErrorMsg instead of throwing, and
 * both Start and Stop clear those first. GetApiUrlList builds one address for each local IP.
 */
using PelriBex.XCloud.Infrastructure.Log;
using PelriBex.XCloud.Infrastructure.Utils;
using Microsoft.Owin.Host.HttpListener;
using Microsoft.Owin.Hosting;
using NORVAVAN.PdmIR.Application.Settings;
using NORVAVAN.PdmIR.Application.Settings.ValObject;
using System;
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp
{
    public static class ApiManager
    {
        /// <summary>
        /// 获取所有网站地址
        /// </summary>
        /// <returns></returns>
        public static List<string> GetApiUrlList()
        {
            List<string> apiUrlList = new List<string>();
            NetworkUtil.GetIPList().ForEach(ip =>
            {
                string url = string.Format("{0}://{1}:{2}/{3}", URL_HTTP, ip, StartPort, URL_HEADER);
                apiUrlList.Add(url);
            });
            return apiUrlList;
        }

        /// <summary>
        /// Non-null exactly while the host runs; Stop disposes it and sets it back to null.
        /// </summary>
        private static IDisposable webApp = null;

        private static readonly String URL_HTTP = "http";

        public static readonly String URL_PORT = "9001";

        private static readonly String URL_HEADER = "";

        public static bool IsStartError = false;

        public static string StartErrorMsg = "";

        public static string StartPort
        {
            get
            {
                WebApiPortDTO webApiPortDTO = SystemSettings.GetInstance().GetWebApiPort();

                string port = URL_PORT;
                // A missing settings entry, or a port of zero or less, keeps the default.
                if (webApiPortDTO != null && webApiPortDTO.WebSitePort > 0)
                {
                    port = webApiPortDTO.WebSitePort.ToString();
                }

                return port;
            }
        }

        public static bool IsRunning
        {
            get
            {
                if (webApp == null)
                {
                    return false;
                }
                return true;
            }
        }
        public static WebApiInfoDTO GetWebApiConfig()
        {
            return SystemSettings.GetInstance().GetWebApiInfo();
        }

        /// <summary>
        /// 自动启动
        /// </summary>
        public static void AutoStart()
        {
            if (GetWebApiConfig().IsAutoStartEnable)
            {
                Start();
            }
        }

        /// <summary>
        /// 程序启动
        /// </summary>
        public static bool Start()
        {
            IsStartError = false;
            StartErrorMsg = "";
            string reference = typeof(OwinHttpListener).FullName;
            // Calling Start while the host is running returns true without starting a second host.
            if (IsRunning)
            {
                return IsRunning;
            }
            try
            {
                var ips = NetworkUtil.GetIPList(); //监测网卡
                // The "+" host binds the listener to every host name on the port, not just the
                // per-IP addresses listed above.
                webApp = Microsoft.Owin.Hosting.WebApp.Start<Startup>("http://+:" + StartPort + "/");
                return true;
            }
            catch (Exception ex)
            {
                IsStartError = true;
                // Keeps the inner exception's message when there is one, else the outer one, while
                // the full exception goes to the log.
                StartErrorMsg = ex.InnerException?.Message ?? ex.Message;
                Logger.Error(ex.ToString());
            }
            return IsRunning;
        }

        /// <summary>
        /// 停止服务
        /// </summary>
        public static void Stop()
        {
            IsStartError = false;
            StartErrorMsg = "";
            if (webApp != null)
            {
                webApp.Dispose();
                webApp = null;
            }
        }
    }
}
