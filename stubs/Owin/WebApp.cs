// Replaces Microsoft.Owin.Hosting (not served here): WebApp.Start<TStartup>(url) runs TStartup.Configuration(IAppBuilder)
// and starts an OwinHttpListener on the url.
using Owin;
using System;

namespace Microsoft.Owin.Hosting
{
    public static class WebApp
    {
        /// <summary>
        /// 启动服务，url 如 "http://+:9001/"；Dispose 返回值即停止
        /// </summary>
        public static IDisposable Start<TStartup>(string url)
        {
            var app = new AppBuilder();
            object startup = Activator.CreateInstance(typeof(TStartup));
            typeof(TStartup).GetMethod("Configuration", new[] { typeof(IAppBuilder) }).Invoke(startup, new object[] { app });
            return new Host.HttpListener.OwinHttpListener(url, app.Steps);
        }
    }
}
