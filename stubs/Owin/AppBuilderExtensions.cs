// Replaces the IAppBuilder extensions of Microsoft.AspNet.WebApi.Owin (UseWebApi), Microsoft.Owin.StaticFiles
// (UseFileServer) and Microsoft.Owin.Cors (UseCors), none served here.
using Microsoft.Owin;
using Microsoft.Owin.Cors;
using Microsoft.Owin.StaticFiles;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace Owin
{
    public static class AppBuilderExtensions
    {
        /// <summary>
        /// 请求交给 Web API 的 HttpServer 处理
        /// </summary>
        public static IAppBuilder UseWebApi(this IAppBuilder app, HttpConfiguration configuration)
        {
            var invoker = new HttpMessageInvoker(new HttpServer(configuration), true);
            return app.Use(context => SendToWebApi(invoker, context));
        }

        private static async Task<bool> SendToWebApi(HttpMessageInvoker invoker, OwinContext context)
        {
            var listenerRequest = context.ListenerContext.Request;
            var listenerResponse = context.ListenerContext.Response;
            using (var request = new HttpRequestMessage(new HttpMethod(listenerRequest.HttpMethod), listenerRequest.Url))
            {
                request.Content = new StreamContent(listenerRequest.InputStream);
                foreach (string name in listenerRequest.Headers.AllKeys)
                {
                    var values = listenerRequest.Headers.GetValues(name);
                    if (!request.Headers.TryAddWithoutValidation(name, values))
                    {
                        request.Content.Headers.TryAddWithoutValidation(name, values);
                    }
                }
                request.Properties[OwinHttpRequestMessageExtensions.OwinContextKey] = context;
                request.Properties["MS_IsLocal"] = new Lazy<bool>(() => listenerRequest.IsLocal);

                // Sent with CancellationToken.None, so a dropped client does not cancel the Web
                // API call, unlike the Microsoft.AspNet.WebApi.Owin adapter, which passes on the
                // request's cancellation.
                using (var response = await invoker.SendAsync(request, CancellationToken.None))
                {
                    listenerResponse.StatusCode = (int)response.StatusCode;
                    CopyHeaders(response.Headers, listenerResponse);
                    if (response.Content != null)
                    {
                        CopyHeaders(response.Content.Headers, listenerResponse);
                    }
                    if (response.Content == null)
                    {
                        listenerResponse.ContentLength64 = 0;
                        return true;
                    }
                    long? length = response.Content.Headers.ContentLength;
                    if (length.HasValue)
                    {
                        listenerResponse.ContentLength64 = length.Value;
                    }
                    else
                    {
                        listenerResponse.SendChunked = true;
                    }
                    if (listenerRequest.HttpMethod != "HEAD")
                    {
                        await response.Content.CopyToAsync(listenerResponse.OutputStream);
                    }
                }
            }
            return true;
        }

        private static void CopyHeaders(IEnumerable<KeyValuePair<string, IEnumerable<string>>> headers, System.Net.HttpListenerResponse listenerResponse)
        {
            foreach (var header in headers)
            {
                switch (header.Key.ToLowerInvariant())
                {
                    case "content-length":
                    case "transfer-encoding":
                    case "connection":
                    case "keep-alive":
                        break;
                    case "content-type":
                        listenerResponse.ContentType = string.Join(", ", header.Value);
                        break;
                    default:
                        foreach (var value in header.Value)
                        {
                            listenerResponse.AppendHeader(header.Key, value);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 发送 FileSystem 目录下的文件；请求目录时发送其中第一个存在的默认文件；其余请求往下传
        /// </summary>
        public static IAppBuilder UseFileServer(this IAppBuilder app, FileServerOptions options)
        {
            return app.Use(context => SendFile(options, context));
        }

        private static async Task<bool> SendFile(FileServerOptions options, OwinContext context)
        {
            var request = context.ListenerContext.Request;
            var response = context.ListenerContext.Response;
            if (request.HttpMethod != "GET" && request.HttpMethod != "HEAD")
            {
                return false;
            }
            string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
            string fullPath = options.FileSystem.GetFullPath(path);
            if (fullPath == null)
            {
                return false;
            }
            if (Directory.Exists(fullPath) && options.EnableDefaultFiles)
            {
                if (!path.EndsWith("/"))
                {
                    response.Redirect(request.Url.AbsolutePath + "/" + request.Url.Query);
                    return true;
                }
                fullPath = options.DefaultFilesOptions.DefaultFileNames
                    .Select(name => options.FileSystem.GetFullPath(path + name))
                    .FirstOrDefault(File.Exists);
            }
            if (fullPath == null || !File.Exists(fullPath))
            {
                return false;
            }
            // The type comes from System.Web.MimeMapping rather than the
            // FileExtensionContentTypeProvider of Microsoft.Owin.StaticFiles, so some extensions
            // can map differently.
            string contentType = System.Web.MimeMapping.GetMimeMapping(fullPath);
            if (contentType == "application/octet-stream" && !options.StaticFileOptions.ServeUnknownFileTypes)
            {
                return false;
            }
            // No Last-Modified, ETag or Range handling: the whole file is always sent, unlike
            // Microsoft.Owin.StaticFiles, which answers conditional and range requests.
            using (var file = File.OpenRead(fullPath))
            {
                response.ContentType = contentType;
                response.ContentLength64 = file.Length;
                if (request.HttpMethod == "GET")
                {
                    await file.CopyToAsync(response.OutputStream);
                }
            }
            return true;
        }

        /// <summary>
        /// 跨域：带 Origin 的请求回以允许该来源；预检请求（OPTIONS）在此直接应答
        /// </summary>
        public static IAppBuilder UseCors(this IAppBuilder app, CorsOptions options)
        {
            // The options argument is ignored: every origin, requested method and requested header
            // is allowed whatever it holds, where Microsoft.Owin.Cors applies the options' policy.
            return app.Use(context =>
            {
                var request = context.ListenerContext.Request;
                var response = context.ListenerContext.Response;
                string origin = request.Headers["Origin"];
                if (origin == null)
                {
                    return Task.FromResult(false);
                }
                response.AppendHeader("Access-Control-Allow-Origin", origin);
                response.AppendHeader("Access-Control-Allow-Credentials", "true");
                string method = request.Headers["Access-Control-Request-Method"];
                if (request.HttpMethod != "OPTIONS" || method == null)
                {
                    return Task.FromResult(false);
                }
                response.AppendHeader("Access-Control-Allow-Methods", method);
                string headers = request.Headers["Access-Control-Request-Headers"];
                if (headers != null)
                {
                    response.AppendHeader("Access-Control-Allow-Headers", headers);
                }
                return Task.FromResult(true);
            });
        }
    }
}
