using System;
using System.Windows;

namespace PelriBex.NaviTiR
{
    /// <summary>
    /// 在UI线程上执行
    /// </summary>
    public static class Execute
    {
        /// <summary>
        /// 在UI线程上同步执行action，已在UI线程（或没有Application）时直接执行
        /// </summary>
        /// <param name="action">要执行的操作</param>
        public static void OnUIThread(Action action)
        {
            var dispatcher = Application.Current == null ? null : Application.Current.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }
    }
}
