/*
 * Base for device database download strategies. It stores the device model and completion callback
 * given to each Async or Sync call, then runs a retry loop around the subclass's DownDBFile,
 * either on a thread-pool task or on the caller's thread. The loop makes up to three attempts and
 * sleeps five seconds after each failure. Stop can end it early. The callback receives the outcome
 * before Sync returns. CheckDb and DeleteTempFile are static helpers that subclasses use to
 * validate a downloaded file and to prune temp folders.
 */
using PelriBex.Navitir.Device.Model;
using NORVAVAN.PdmIR.Domain;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PelriBex.Navitir.Device.Service
{
    /// <summary>
    /// 抽象设备库下载类
    /// </summary>
    abstract class SynDBBaseService
    {
        protected DeviceModel deviceModel;

        /// <summary>
        /// Stop clears this flag. It is read only before each attempt, so an attempt already
        /// running finishes. Nothing sets it back to true, so later calls on this instance make no
        /// attempts and report failure.
        /// </summary>
        private bool isSyn = true;

        private Action<Result<DeviceModel>> synComplated;

        /// <summary>
        /// 异步下载设备库
        /// </summary>
        public void Async(DeviceModel deviceModel, Action<Result<DeviceModel>> synComplated)
        {
            this.deviceModel = deviceModel;
            this.synComplated = synComplated;
            // The Result is discarded here, so an async caller learns the outcome only through the
            // callback.
            Task.Run(() =>
            {
                DownLoadDB();
            });
        }

        /// <summary>
        /// 同步下载设备库
        /// </summary>
        public Result Sync(DeviceModel deviceModel, Action<Result<DeviceModel>> synComplated)
        {
            this.deviceModel = deviceModel;
            this.synComplated = synComplated;
            return DownLoadDB();
        }

        /// <summary>
        /// 终止下载
        /// </summary>
        public void Stop()
        {
            isSyn = false;
        }

        /// <summary>
        /// 下载设备数据库
        /// </summary>
        /// <returns></returns>
        private Result DownLoadDB()
        {
            Result result = SynDownLoadDB();
            if (result.IsSuccess)
            {
                // The callback is invoked on every path without a null check, so callers must
                // supply one; it runs on whichever thread performed the download.
                synComplated(new Result<DeviceModel>(true) { Data = deviceModel });
            }
            else
            {
                synComplated(new Result<DeviceModel>(false) { Data = deviceModel, Message = result.Message });
            }
            return result;
        }

        /// <summary>
        /// 同步下载设备数据库
        /// </summary>
        /// <returns></returns>
        private Result SynDownLoadDB()
        {
            try
            {
                bool isDownload = false;
                // If all attempts fail, the loop makes three attempts and sleeps five seconds
                // after each one, 15 seconds in total, including after the last.
                for (int times = 3; times > 0 && isSyn; times--)
                {
                    if (DownDBFile())
                    {
                        isDownload = true;
                        break;
                    }

                    Thread.Sleep(5000);
                }

                // A plain failure carries no message; only an exception from DownDBFile fills
                // Message.
                return new Result(isDownload);
            }
            catch (Exception ex)
            {
                return new Result(false) { Message = ex.Message };
            }
        }

        /// <summary>
        /// 检查数据库文件是否可用
        /// </summary>
        /// <param name="dbFile"></param>
        public static bool CheckDb(string dbFile)
        {
            try
            {
                // Opening a connection is the only check made; any exception during construction
                // or Open yields false.
                using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + dbFile))
                {
                    connection.Open();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// 清除db临时文件夹
        /// </summary>
        /// <param name="dstRootPath"></param>
        public static void DeleteTempFile(string dstRootPath)
        {
            try
            {
                // Any error while listing or deleting is swallowed by the empty catch, so cleanup
                // never fails the download.
                string[] dirs = Directory.GetDirectories(dstRootPath);
                List<string> delList = new List<string>();

                foreach (string dir in dirs)
                {
                    // Matches any subdirectory whose full path contains DBTemp_.
                    if (dir.Contains("DBTemp_"))
                    {
                        delList.Add(dir);
                    }
                }

                if (delList.Count > 5)
                {
                    // Sorting names in descending order puts the newest timestamps first, and
                    // deletion starts at index 5. With eight folders, for example, the three
                    // oldest are removed.
                    List<string> templist = delList.OrderByDescending(a => a).ToList();

                    for (int i = 5; i < templist.Count; i++)
                    {
                        Directory.Delete(templist[i], true);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 下载设备数据库
        /// </summary>
        /// <returns></returns>
        public abstract bool DownDBFile();
    }
}
