// Stand-in for the Owin package's IAppBuilder (not served here): the steps that Startup.Configuration registers,
// run in order by OwinHttpListener for each request.
using Microsoft.Owin;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Owin
{
    /// <summary>
    /// 应用管道：按注册顺序保存请求处理步骤
    /// </summary>
    public interface IAppBuilder
    {
        /// <summary>
        /// 加入一个处理步骤；步骤返回 true 表示请求已应答，后面的步骤不再执行
        /// </summary>
        IAppBuilder Use(Func<OwinContext, Task<bool>> step);
    }

    internal class AppBuilder : IAppBuilder
    {
        internal readonly List<Func<OwinContext, Task<bool>>> Steps = new List<Func<OwinContext, Task<bool>>>();

        public IAppBuilder Use(Func<OwinContext, Task<bool>> step)
        {
            Steps.Add(step);
            return this;
        }
    }
}
