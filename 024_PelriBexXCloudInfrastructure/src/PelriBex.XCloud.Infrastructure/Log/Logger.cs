/*
 * Appends timestamped UTF-8 lines to log files under the common application data folder. Error
 * writes to a file for the current day, and Write is also used by DiagnosticLogger with its own
 * path. A single lock serializes appends from all threads, and Write catches every exception, so
 * logging does not throw to its caller.
 */
using System;
using System.IO;
using System.Text;

namespace PelriBex.XCloud.Infrastructure.Log
{
    /// <summary>
    /// 应用日志：写入数据目录下 Log\yyyy-MM-dd.log
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// 日志目录（与 NaviTiRConfiguration.DataRootDirName 同名的数据目录下）
        /// </summary>
        internal static readonly string LogDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lanrorel NaviTiR", "Log");

        private static readonly object locker = new object();

        /// <summary>
        /// 记录错误
        /// </summary>
        public static void Error(string message)
        {
            // Gives one file per calendar day, named by the yyyy-MM-dd pattern, with each message
            // prefixed by "[ERROR] ".
            Write(Path.Combine(LogDirectory, DateTime.Now.ToString("yyyy-MM-dd") + ".log"), "[ERROR] " + message);
        }

        /// <summary>
        /// 追加一行到日志文件，写入失败时忽略
        /// </summary>
        internal static void Write(string path, string line)
        {
            try
            {
                lock (locker)
                {
                    // Does nothing when the folder exists, and creates it before the first write
                    // otherwise.
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    // Each line starts with a timestamp to the millisecond and ends with the
                    // platform newline.
                    File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + line + Environment.NewLine, Encoding.UTF8);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
