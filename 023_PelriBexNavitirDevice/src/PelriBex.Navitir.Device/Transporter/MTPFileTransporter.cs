/*
 * Copies files to and from a media device over MTP through a device wrapper, one file at a time.
 * Each file gets up to ten attempts with a 500 ms pause after each failure, so one failing file
 * takes about five seconds before the batch stops and returns false. Relase sets an abort flag
 * that a batch checks before each next file, and an aborted batch returns true. Downloads are
 * serialized per instance by a lock; uploads are not.
 */
using PelriBex.Navitir.Device.Model;
using PelriBex.XCloud.Infrastructure.Drives.DTO;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace PelriBex.Navitir.Device.Transporter
{
    using File = System.IO.File;
    public class MTPFileTransporter : IFileTransporter
    {
        private MediaDeviceDTO device;
        object downloadLock = new object();
        public MTPFileTransporter(MediaDeviceDTO device)
        {
            this.device = device;
        }

        /// <summary>
        /// Reset to false at the start of every batch, so Relase affects only the batch in
        /// progress.
        /// </summary>
        private bool abort;

        public bool Download(List<FileItem> fileItemList)
        {
            abort = false;
            if (fileItemList != null && fileItemList.Count > 0)
            {
                for (int i = 0; i < fileItemList.Count; i++)
                {
                    if (abort)
                        break;
                    var fileItem = fileItemList[i];
                    if (!Download(fileItem.SrcFilePath, fileItem.DstFilePath))
                        return false;
                }
            }

            return true;
        }

        private bool Download(string deviceFilePath, string localFilePath)
        {
            // Per-instance lock: two downloads on the same transporter take turns, while
            // transporters for other devices are not blocked.
            lock(downloadLock)
            {
                int tryNumber = 10;
                while (tryNumber > 0)
                {
                    bool result = device.DownloadFile(deviceFilePath, localFilePath);
                    if(result)
                    {
                        return true;
                    }

                    tryNumber--;
                    Thread.Sleep(500);
                }

                return false;
            }
        }

        public bool Upload(List<FileItem> fileItemList)
        {
            abort = false;
            if (fileItemList != null && fileItemList.Count > 0)
            {
                for(int i = 0; i < fileItemList.Count; i++)
                {
                    if (abort)
                        break;

                    var fileItem = fileItemList[i];
                    // A missing local source stops the batch with false before any device call;
                    // files uploaded earlier in the batch stay on the device.
                    if (!File.Exists(fileItem.SrcFilePath))
                        return false;

                    if (!UploadFileTry(fileItem.DstFilePath, fileItem.SrcFilePath))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The same retry loop as the download path, without the lock: ten attempts, 500 ms apart.
        /// </summary>
        private bool UploadFileTry(string deviceFilePath, string localFilePath)
        {
            int tryNumber = 10;
            while (tryNumber > 0)
            {
                bool result = device.UploadFile(deviceFilePath, localFilePath);
                if(result)
                {
                    return true;
                }

                tryNumber--;
                Thread.Sleep(500);
            }

            return false;
        }

        public void Relase()
        {
            abort = true;
        }

        public bool Upload(FileItem fileItem)
        {
            return Upload(new List<FileItem>() { fileItem });
        }

        /// <summary>
        /// Single-file download with the same ten-attempt retry; a null item returns false.
        /// </summary>
        public bool Download(FileItem fileItem)
        {
            abort = false;
            if (fileItem == null)
                return false;
            if (!abort)
            {
                if (!Download(fileItem.SrcFilePath, fileItem.DstFilePath))
                    return false;
            }

            return true;
        }
    }
}
