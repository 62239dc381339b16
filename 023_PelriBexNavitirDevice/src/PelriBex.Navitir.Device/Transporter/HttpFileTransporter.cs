/*
 * Transfers lists of FileItem to and from one device through FileApi, either one file at a time or
 * split into up to two groups that run on their own threads, printing how long each transfer
 * takes. Both isOneTheard flags are initialized false, so Upload and Download take the grouped
 * path. Each group is wrapped in an UploadThread or DownloadThread object whose public isComplate
 * and isSuccess fields the caller polls until all groups finish. The call succeeds only if every
 * group did.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using PelriBex.Navitir.Device.Api;
using PelriBex.Navitir.Device.Model;

namespace PelriBex.Navitir.Device.Transporter
{
    internal class HttpFileTransporter : IFileTransporter
    {
        private DeviceModel model;
        /// <summary>
        /// When true, Upload or Download use the one-at-a-time methods instead of the grouped ones.
        /// </summary>
        private bool isOneTheardUpload = false;
        private bool isOneTheardDownload = false;
        public HttpFileTransporter(DeviceModel model)
        {
            this.model = model;
        }
        /// <summary>
        /// Times the whole call on the chosen path and returns that path's result unchanged.
        /// </summary>
        public bool Download(List<FileItem> fileItemList)
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();
            bool flag;
            if(isOneTheardDownload)
            {
                flag = DownloadOneThread(fileItemList);
            }else
            {
                flag = DownloadMuitThread(fileItemList);
            }
            watch.Stop();
            var consumeTime = watch.Elapsed;
            Console.WriteLine("下载总耗时:'{0}'",consumeTime);
            return flag;
        }
        /// <summary>
        /// Returns false for a null or empty list and stops at the first failed file, so later
        /// files in the list are not attempted.
        /// </summary>
        public bool DownloadOneThread(List<FileItem> fileItemList)
        {
            if (fileItemList == null || fileItemList.Count == 0)
                return false;
            bool flag = true;
            foreach (FileItem item in fileItemList)
            {
                Stopwatch watch = new Stopwatch();
                watch.Start();
                DeviceApiResult res = FileApi.Download(item, model);
                watch.Stop();
                var milSeconds =  watch.ElapsedMilliseconds;
                Console.WriteLine("下载{0}用时:'{1}' 毫秒", item.DstFilePath, milSeconds);
                if (!res.IsSuccess)
                {
                    flag = false;
                    break;
                }
            }
            return flag;
        }

        /// <summary>
        /// Unlike DownloadOneThread, an empty list yields no groups, so the wait loop ends at once
        /// and true is returned; a null list throws at Count.
        /// </summary>
        public bool DownloadMuitThread(List<FileItem> fileItemList)
        {
            var num = 2;
            // groupNum is Count/2 rounded up, so there are never more than two groups. 5 files
            // give 3, 4 files give 2, and 1 file gives 1, which makes a single group.
            var groupNum = Convert.ToInt32(fileItemList.Count / num);
            if (fileItemList.Count % num > 0) groupNum++;
            var step = groupNum;
            List<List<FileItem>> group = new List<List<FileItem>>();
            for (int i = 0; i < fileItemList.Count; i += groupNum)
            {
               // step grows by groupNum each pass, so Take(step).Skip(i) is the slice from i up to
               // i+groupNum. For 5 files this gives items 0-2, then Take(6).Skip(3), which is
               // items 3-4.
               var itemsgroup =  fileItemList.Take(step ).Skip(i).ToList();
                step = step + groupNum;
                group.Add(itemsgroup);
            }
            var list = new List<DownloadThread>();
            foreach (var items in group)
            {
                var downThread = new DownloadThread(items, model);
                Thread download = new Thread(downThread.DownloadGroup);
                download.Start();
                list.Add(downThread);
            }
            // Blocks the calling thread, checking every 100 ms, until every group has set
            // isComplate, so the call lasts as long as its slowest group.
            while (list.FindAll(a => a.isComplate).Count !=list.Count)
            {
                Thread.Sleep(100);
            }
            // A single failed file in any group makes the whole call fail, although each group
            // still tried all of its files.
            if (list.FindAll(a => a.isSuccess).Count !=list.Count)
            {
                return false;
            }
            return true;

        }
        public void Relase()
        {

        }

        /// <summary>
        /// Mirrors Download: picks a path by isOneTheardUpload and prints the total time.
        /// </summary>
        public bool Upload(List<FileItem> fileItemList )
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();
            bool flag;
            if (isOneTheardUpload)
            {
                flag = UploadOneThead(fileItemList);
            }
            else
            {
                flag = UploadMultThead2(fileItemList);
            }
            watch.Stop();
            var consumeTime = watch.Elapsed;
            Console.WriteLine("上传总耗时:'{0}'", consumeTime);
            return flag ;
        }

        /// <summary>
        /// Stops at the first failed upload. It has no null or empty check, so an empty list
        /// returns true and a null list throws.
        /// </summary>
        public bool UploadOneThead(List<FileItem> fileItemList)
        {
            foreach (FileItem item in fileItemList)
            {
                if (!Upload(item))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the same two-group split and polling as DownloadMuitThread, with UploadThread
        /// workers.
        /// </summary>
        public bool UploadMultThead2(List<FileItem> fileItemList)
        {

            var num = 2;
            var groupNum = Convert.ToInt32(fileItemList.Count / num);
            if (fileItemList.Count % num > 0) groupNum++;


            var step = groupNum;
            List<List<FileItem>> group = new List<List<FileItem>>();
            for (int i = 0; i < fileItemList.Count; i += groupNum)
            {
                var itemsgroup = fileItemList.Take(step).Skip(i).ToList();
                step = step + groupNum;
                group.Add(itemsgroup);
            }
            var list = new List<UploadThread>();
            foreach (var items in group)
            {
                var downThread = new UploadThread(items, model);
                Thread download = new Thread(downThread.UploadGroup);
                download.Start();
                list.Add(downThread);
            }
            while (list.FindAll(a => a.isComplate).Count != list.Count)
            {
                Thread.Sleep(100);
            }
            if (list.FindAll(a => a.isSuccess).Count != list.Count)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Single-file upload used by UploadOneThead; prints a timestamped duration and returns
        /// FileApi's IsSuccess.
        /// </summary>
        public bool Upload(FileItem fileItem)
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();
            DeviceApiResult apiRes = FileApi.Upload(fileItem, model);
            watch.Stop();
            var milSeconds = watch.ElapsedMilliseconds;
            Console.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")+ " 上传文件【{0}】耗时:'{1}'毫秒", fileItem.DstFilePath, milSeconds);
            return apiRes.IsSuccess;
        }

        public bool Download(FileItem fileItem)
        {
            if (fileItem == null)
                return false;
            Stopwatch watch = new Stopwatch();
            watch.Start();
            DeviceApiResult res = FileApi.Download(fileItem, model);
            watch.Stop();
            var milSeconds = watch.ElapsedMilliseconds; 
            Console.WriteLine("下载{0}用时:'{1}' 毫秒", fileItem.DstFilePath, milSeconds);
            return res.IsSuccess;
        }
    }


    /// <summary>
    /// Holds one upload group: a thread runs UploadGroup, and HttpFileTransporter reads isSuccess
    /// and isComplate from it while waiting.
    /// </summary>
    internal class UploadThread
    {
        private List<FileItem> listItems;
        private DeviceModel model;
        public bool isSuccess;
        public bool isComplate = false;
        public UploadThread(List<FileItem> listItems, DeviceModel model)
        {
            isComplate = false;
            this.listItems = listItems;
            this.model = model;
        }
        /// <summary>
        /// Tries every file even after a failure, unlike the one-thread path. It writes isSuccess
        /// before isComplate so the result is set by the time completion is flagged.
        /// </summary>
        public void UploadGroup()
        {
            bool flag = true;
            foreach (FileItem item in listItems)
            {
                if (!Upload(item))
                {
                    flag = false;
                }
            }
            isSuccess = flag;
            isComplate = true;
            return;
        }

        private bool Upload(FileItem fileItem)
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();
            DeviceApiResult apiRes = FileApi.Upload(fileItem, model);
            watch.Stop();
            var milSeconds = watch.ElapsedMilliseconds;
            Console.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " 上传文件【{0}】耗时:'{1}'毫秒", fileItem.DstFilePath, milSeconds);
            return apiRes.IsSuccess;
        }
    }


    /// <summary>
    /// Download counterpart of UploadThread, with the same group list and isSuccess and isComplate
    /// fields.
    /// </summary>
    internal class DownloadThread
    {
        private List<FileItem> listItems;
        private DeviceModel model;
        public bool isSuccess;
        public bool isComplate = false;
        public DownloadThread(List<FileItem> listItems, DeviceModel model)
        {
            this.listItems = listItems;
            this.model = model;
        }
        /// <summary>
        /// Tries every file regardless of earlier failures, then sets isSuccess and finally
        /// isComplate.
        /// </summary>
        public void DownloadGroup()
        {
            bool flag = true;
            foreach (FileItem item in listItems)
            {
                if (!DownloadFile(item))
                {
                    flag = false;
                }
            }
            isSuccess = flag;
            isComplate = true;
            return ;
        }

   

        private bool DownloadFile(FileItem fileItem)
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();
            DeviceApiResult apiRes = FileApi.Download(fileItem, model);
            watch.Stop();
            var milSeconds = watch.ElapsedMilliseconds;
            Console.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " 下载文件【{0}】耗时:'{1}'毫秒", fileItem.DstFilePath, milSeconds);
            return apiRes.IsSuccess;
        }
    }
}
