// Replaces Microsoft.Owin's request context and Microsoft.AspNet.WebApi.Owin's HttpRequestMessage.GetOwinContext()
// (not served here): the request's OWIN environment, of which the callers read "owin.RequestHeaders".
using Microsoft.Owin;
using System;
using System.Collections.Generic;

namespace Microsoft.Owin
{
    /// <summary>
    /// 一次请求的上下文
    /// </summary>
    public class OwinContext
    {
        /// <summary>
        /// OWIN 环境字典，"owin.RequestHeaders" 为请求头（IDictionary&lt;string, string[]&gt;，不区分大小写）
        /// </summary>
        public IDictionary<string, object> Environment { get; private set; }

        internal System.Net.HttpListenerContext ListenerContext { get; private set; }

        internal OwinContext(System.Net.HttpListenerContext listenerContext)
        {
            ListenerContext = listenerContext;
            var headers = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            foreach (string name in listenerContext.Request.Headers.AllKeys)
            {
                headers[name] = listenerContext.Request.Headers.GetValues(name);
            }
            Environment = new Dictionary<string, object>(StringComparer.Ordinal)
            {
                { "owin.RequestHeaders", headers }
            };
        }
    }
}

namespace System.Net.Http
{
    public static class OwinHttpRequestMessageExtensions
    {
        internal const string OwinContextKey = "MS_OwinContext";

        /// <summary>
        /// 取得请求所属的 OWIN 上下文
        /// </summary>
        public static OwinContext GetOwinContext(this HttpRequestMessage request)
        {
            object context;
            request.Properties.TryGetValue(OwinContextKey, out context);
            return context as OwinContext;
        }
    }
}
