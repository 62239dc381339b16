// Replaces Microsoft.Owin.Host.HttpListener (not served here): the server under WebApp.Start, on System.Net.HttpListener;
// each request runs through the IAppBuilder steps in order, 404 when none answers it.
using Microsoft.Owin;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.Owin.Host.HttpListener
{
    public class OwinHttpListener : IDisposable
    {
        private readonly System.Net.HttpListener listener = new System.Net.HttpListener();

        private readonly List<Func<OwinContext, Task<bool>>> steps;

        /// <summary>
        /// 在 url（如 "http://+:9000/"）上开始监听；端口被占用等错误在此抛出
        /// </summary>
        internal OwinHttpListener(string url, List<Func<OwinContext, Task<bool>>> steps)
        {
            this.steps = steps;
            listener.Prefixes.Add(url);
            listener.Start();
            Task.Run(Accept);
        }

        private async Task Accept()
        {
            while (listener.IsListening)
            {
                System.Net.HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                var _ = Task.Run(() => Handle(context));
            }
        }

        private async Task Handle(System.Net.HttpListenerContext listenerContext)
        {
            var context = new OwinContext(listenerContext);
            try
            {
                bool handled = false;
                foreach (var step in steps)
                {
                    if (await step(context))
                    {
                        handled = true;
                        break;
                    }
                }
                if (!handled)
                {
                    listenerContext.Response.StatusCode = 404;
                }
            }
            catch (Exception)
            {
                try
                {
                    listenerContext.Response.StatusCode = 500;
                }
                catch (Exception)
                {
                    // 已开始发送应答
                }
            }
            finally
            {
                try
                {
                    listenerContext.Response.Close();
                }
                catch (Exception)
                {
                    // 客户端已断开
                }
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
