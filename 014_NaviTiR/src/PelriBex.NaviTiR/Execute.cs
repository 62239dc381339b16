/*
 * Runs an action on the WPF application's UI thread, either waiting for it to finish or only
 * queuing it, and runs it at once when the caller is already on that thread or no Application
 * exists.
 */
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
        /// 在UI线程上执行action，已在UI线程（或没有Application）时直接执行
        /// </summary>
        /// <param name="action">要执行的操作</param>
        /// <param name="isWait">true：等待执行完成；false：投递到UI线程后立即返回</param>
        public static void OnUIThread(Action action, bool isWait = true)
        {
            var dispatcher = Application.Current == null ? null : Application.Current.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else if (isWait)
            {
                dispatcher.Invoke(action);
            }
            else
            {
                // BeginInvoke only queues the action, so any exception it throws surfaces on the
                // UI thread, not in the caller.
                dispatcher.BeginInvoke(action);
            }
        }
    }
}
