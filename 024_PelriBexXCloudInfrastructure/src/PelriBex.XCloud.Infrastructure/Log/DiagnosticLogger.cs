/*
 * Appends diagnostic entries to Diagnostic.log in Logger's log directory. Between Start and Stop
 * it also raises LogNotice with each entry's parts and time. The file is written whether or not
 * notification is started.
 */
using System;
using System.IO;
using PelriBex.XCloud.Infrastructure.Utils;

namespace PelriBex.XCloud.Infrastructure.Log
{
    /// <summary>
    /// 设备诊断日志：写入诊断日志文件；Start 后每条日志通过 LogNotice 通知界面
    /// </summary>
    public static class DiagnosticLogger
    {
        /// <summary>
        /// 日志通知(message, method, tag, remark, time)
        /// </summary>
        public static event Action<string, string, string, string, DateTime> LogNotice;

        private static bool started;

        /// <summary>
        /// 开始通知
        /// </summary>
        public static void Start()
        {
            started = true;
        }

        /// <summary>
        /// 停止通知
        /// </summary>
        public static void Stop()
        {
            started = false;
        }

        /// <summary>
        /// 诊断日志文件路径
        /// </summary>
        public static string GetLogInfPath()
        {
            return Path.Combine(Logger.LogDirectory, "Diagnostic.log");
        }

        /// <summary>
        /// 记录诊断信息，非字符串数据以JSON记录
        /// </summary>
        public static void Info<T>(T data, string method, string tag = "", string remark = "")
        {
            // Strings are logged as they are; any other value goes through the ToJson extension.
            string message = data as string ?? data.ToJson();
            // Taken once for the event. The file line gets its own timestamp from Logger.Write, so
            // the two can differ slightly.
            DateTime time = DateTime.Now;
            // For example, tag "DEV", method "Connect", data "ok" and an empty remark produce
            // "[DEV] Connect ok ".
            Logger.Write(GetLogInfPath(), string.Format("[{0}] {1} {2} {3}", tag, method, message, remark));
            if (started)
            {
                LogNotice?.Invoke(message, method, tag, remark, time);
            }
        }
    }
}
