/*
 * Builds the OWIN pipeline for the self-hosted server: Web API that speaks camel-cased JSON only,
 * static files from the WebSite folder, open CORS, then attribute-routed controllers. If the
 * WebSite folder is missing under the application base directory, the method logs and returns
 * before it adds any middleware.
 */
using PelriBex.Navitir.WebApp.Task;
using PelriBex.XCloud.Infrastructure.Log;
using Microsoft.Owin.FileSystems;
using Microsoft.Owin.StaticFiles;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Owin;
using System;
using System.IO;
using System.Linq;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Web.Http;

namespace PelriBex.Navitir.WebApp
{
    public class Startup
    {
        public void Configuration(IAppBuilder appBuilder)
        {
            //WebApi配置
            HttpConfiguration config = new HttpConfiguration();

            var formatter = config.Formatters.JsonFormatter;
            formatter.SerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
            // Removing the XML formatter makes JSON the only response format whatever the Accept
            // header says; reference loops are skipped instead of throwing during serialization.
            config.Formatters.Remove(config.Formatters.XmlFormatter);
            config.Formatters.OfType<JsonMediaTypeFormatter>().First().SerializerSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();

            config.MapHttpAttributeRoutes();

            if (!Directory.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebSite")))
            {
                Logger.Error("网站目录不存在！");
                return;
            }

            //静态目录 默认路径为  "/WebSite/index.html"
            var phySicalFileSystem = new PhysicalFileSystem(@".\WebSite");
            // Default files let a request for a directory return its index.html, and unknown file
            // types are served rather than rejected with 404.
            var options = new FileServerOptions
            {
                EnableDefaultFiles = true,
                FileSystem = phySicalFileSystem,
                StaticFileOptions =
                {
                    FileSystem = phySicalFileSystem,
                    ServeUnknownFileTypes=true
                },
                DefaultFilesOptions =
                {
                    DefaultFileNames = new string[]
                    {
                          @"WebSite\index.html",
                        "index.html"
                    }
                }
            };

            appBuilder.UseFileServer(options);

            //开启跨域访问
            appBuilder.UseCors(Microsoft.Owin.Cors.CorsOptions.AllowAll);

            //设置 WebApi中间件
            appBuilder.UseWebApi(config);
        }
    }
}
