/*
 * Starts a batch file elevated with the "runas" verb and hidden window, waiting briefly. True
 * means the process was started; false means starting it threw, with the error logged.
 */
using System;
using System.Diagnostics;
using PelriBex.XCloud.Infrastructure.Log;

namespace PelriBex.Navitir.Controller.Utils
{
    public class CmdUtils
    {
        /// <summary>
        /// 运行批处理文件
        /// </summary>
        /// <param name="batFileName"></param>
        /// <returns></returns>
        public static bool RunBatFile(string batFileName)
        {
            try
            {
                Process p = new Process();
                ProcessStartInfo info = new ProcessStartInfo();
                info.FileName = batFileName;
                info.CreateNoWindow = true;
                // Shell execute is required for the "runas" verb to request elevation.
                info.UseShellExecute = true;
                info.Verb = "runas";
                info.WorkingDirectory = Environment.CurrentDirectory;

                p.StartInfo = info;
                p.Start();
                // Waits at most one second; the script may still be running when true is returned,
                // and its exit code is never read.
                p.WaitForExit(1000);

                if (p.HasExited)
                {
                    p.Close();
                }

                return true;
            }
            catch (Exception ex)
            {
                // E.g. declining the elevation prompt makes Start throw, which lands here.
                Logger.Error(ex.Message);
                return false;
            }
        }
    }
}
