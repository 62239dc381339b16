/*
 * Hosts the Web API in-process through OWIN self-hosting and tracks whether it is running. Start
 * reads the port from system settings, falling back to a default. It then starts the host with the
 * Startup class below and writes the start time back into the settings. Stop disposes the host.
 * The static webApp handle alone decides IsRunning, and IsStartError/StartErrorMsg keep the
 * outcome of the latest start attempt for callers to show. AutoStart calls Start only when the
 * stored configuration enables it.
 */
using Owin;
using System;
using System.Collections.Generic;
using System.Web.Http;

namespace PelriBex.Navitir.WebApi
{
    /// <summary>
    /// API服务管理类
    /// </summary>
    public static class ApiManager
    {
        /// <summary>
        /// Handle returned by the OWIN host; non-null means the server is up, and Stop sets it back
        /// to null so a later Start can run again.
        /// </summary>
        private static IDisposable webApp = null;
        private static readonly string URL_HTTP = "http";
        /// <summary>
        /// Fallback port, used when settings hold no config or a port of zero or less.
        /// </summary>
        public static readonly string URL_PORT = "9000";
        private static readonly string URL_HEADER = "api";

        /// <summary>
        /// Both error fields are reset at the start of each Start and Stop call, so they describe
        /// only the most recent start attempt.
        /// </summary>
        public static bool IsStartError = false;
        public static string StartErrorMsg = "";

        /// <summary>
        /// 获取API Url链接列表
        /// </summary>
        /// <returns></returns>
        public static List<string> GetApiUrlList()
        {
            List<string> apiUrlList = new List<string>();
            PelriBex.XCloud.Infrastructure.Utils.NetworkUtil.GetIPList().ForEach(p =>
            {
                string url = string.Format("{0}://{1}:{2}/{3}", URL_HTTP, p, StartPort, URL_HEADER);
                apiUrlList.Add(url);
            });
            return apiUrlList;
        }

        /// <summary>
        /// 获取服务启动端口
        /// </summary>
        public static string StartPort
        {
            get
            {
                // Read again on every access, so a port changed in settings takes effect on the
                // next Start.
                var portConfig = NORVAVAN.PdmIR.Application.Settings.SystemSettings.GetInstance().GetWebApiPort();
                var startPort = URL_PORT;
                if (portConfig != null && portConfig.ApiPort > 0)
                {
                    startPort = portConfig.ApiPort.ToString();
                }
                return startPort;
            }
        }

        /// <summary>
        /// 返回API服务是否运行中
        /// </summary>
        /// <returns></returns>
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

        /// <summary>
        /// 返回API服务配置内容
        /// </summary> 
        public static NORVAVAN.PdmIR.Application.Settings.ValObject.WebApiInfoDTO GetWebApiConfig()
        {
            return NORVAVAN.PdmIR.Application.Settings.SystemSettings.GetInstance().GetWebApiInfo();
        }

        /// <summary>
        /// 根据配置自动启动
        /// </summary>
        public static void AutoStart()
        {
            // The config returned here is read without a null check, so GetWebApiInfo must return
            // an object.
            var config = GetWebApiConfig();
            // 若配置为启动则自动启动
            if (config.IsAutoStartEnable)
            {
                Start();
            }
        }

        /// <summary>
        /// 开启API服务
        /// </summary>
        public static bool Start()
        {
            IsStartError = false;
            StartErrorMsg = "";
            // 必须此执行处理,用于加载owin内核组件
            var httpInstance = typeof(Microsoft.Owin.Host.HttpListener.OwinHttpListener).FullName;
            // A second Start while running returns true without restarting the host or changing
            // the stored start time.
            if (IsRunning)
            {
                return IsRunning;
            }

            try
            {
                // The + host binds the port for every host name.
                webApp = Microsoft.Owin.Hosting.WebApp.Start<Startup>("http://+:" + StartPort + "/");
                // StartTime is stored only after the host started; a failed start leaves the saved
                // value unchanged.
                var config = GetWebApiConfig();
                config.StartTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                NORVAVAN.PdmIR.Application.Settings.SystemSettings.GetInstance().SetWebApiInfo(config);
            }
            catch (Exception ex)
            {
                IsStartError = true;
                // Uses the inner exception's message when there is one, otherwise the outer one;
                // the full exception text goes to the log.
                StartErrorMsg = (ex.InnerException ?? ex).Message;
                PelriBex.XCloud.Infrastructure.Log.Logger.Error(ex.ToString());
            }
            // After a failure webApp is still null, so this returns false.
            return IsRunning;
        }

        /// <summary>
        /// 关闭API服务
        /// </summary>
        public static void Stop()
        {
            IsStartError = false;
            StartErrorMsg = "";
            // On an already stopped server this only clears the error state.
            if (webApp != null)
            {
                webApp.Dispose();
                webApp = null;
            }
        }
    }
    /// <summary> 
    /// 配置WebApi服务
    /// </summary>
    public class Startup
    {
        /// <summary>
        /// Invoked by WebApp.Start&lt;Startup&gt;. Attribute routes are mapped before the
        /// conventional api/{controller}/{id} route, and both live on the one configuration handed
        /// to UseWebApi.
        /// </summary>
        public void Configuration(global::Owin.IAppBuilder appBuilder)
        {
            var httpConfig = new System.Web.Http.HttpConfiguration();

            httpConfig.MapHttpAttributeRoutes();
            httpConfig.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = System.Web.Http.RouteParameter.Optional }
            );

            appBuilder.UseWebApi(httpConfig);
        }
    }
}
