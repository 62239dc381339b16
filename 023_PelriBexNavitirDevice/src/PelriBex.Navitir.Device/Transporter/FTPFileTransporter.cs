/*
 * Moves files between the local machine and a device over FTP, using a client obtained from a
 * client manager for the given configuration. Both directions group the file items by directory
 * and transfer each group in one helper call, stopping at the first group whose transferred count
 * falls short. All instances share one static lock, so Download and Upload calls never overlap
 * across the process. A null or empty list, or a missing or disconnected client, returns false
 * without transferring anything.
 */
using PelriBex.Navitir.Device.Model;
using PelriBex.XCloud.Infrastructure.FTP;
using PelriBex.XCloud.Infrastructure.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PelriBex.Navitir.Device.Transporter
{
    class FTPFileTransporter : IFileTransporter
    {
        /// <summary>
        /// Static, so the lock is held across all instances rather than per connection.
        /// </summary>
        static object objLock = new object();
        private FtpConfig config;
        private FtpHelper ftpHelper;
        public FTPFileTransporter(FtpConfig ftpConfig)
        {
            this.config = ftpConfig;
            // The client may be null; every transfer then fails at the connection check.
            this.ftpHelper = FTPClientManager.GetInstance().GetClient(this.config);
        }

        public bool Download(List<FileItem> fileItemList)
        {
            lock (FTPFileTransporter.objLock)
            {
                if(fileItemList == null || fileItemList.Count == 0)
                {
                    return false;
                }

                if (ftpHelper == null || ftpHelper.isConnected() == false)
                {
                    return false;
                }

                if(fileItemList.Count > 0)
                {
                    // Keys are local destination directories and values are formatted remote
                    // source paths. The remove-then-add pair replaces the list stored under an
                    // existing key. Example: items going to C:\a\x.dat and C:\a\y.dat form one
                    // entry, C:\a, holding both sources.
                    Dictionary<string, List<string>> fileDic = new Dictionary<string, List<string>>();
                    for(int i = 0; i < fileItemList.Count; i++)
                    {
                        var fileItem = fileItemList[i];
                        string dirPath = GetPathDir(fileItem.DstFilePath);
                        List<string> curFiles = new List<string>();
                        if (fileDic.ContainsKey(dirPath))
                        {
                            curFiles = fileDic[dirPath];
                            fileDic.Remove(dirPath);
                        }

                        curFiles.Add(PelriBex.XCloud.Infrastructure.Utils.FTPUtil.FormatPath(fileItem.SrcFilePath));
                        fileDic.Add(dirPath, curFiles);
                    }

                    bool result = true;
                    if (ftpHelper != null)
                    {
                        foreach (var pair in fileDic)
                        {
                            // A group succeeds only when the helper reports exactly as many files
                            // as were requested for that directory; later groups are skipped after
                            // the first shortfall.
                            var num = this.ftpHelper.DownloadFiles(pair.Key, pair.Value);
                            if(num != pair.Value.Count)
                            {
                                result = false;
                                break;
                            }
                        }
                    }

                    return result;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns the text before the last backslash. A path with no backslash, or with one only
        /// at position 0, yields null.
        /// </summary>
        private string GetPathDir(string path)
        {
            int index = path.LastIndexOf("\\");
            if(index > 0)
            {
                return path.Substring(0, index);
            }

            return null;
        }

        public bool Upload(List<FileItem> fileItemList)
        {
            lock (objLock)
            {
                if (fileItemList == null || fileItemList.Count == 0)
                {
                    return false;
                }

                if (ftpHelper == null || ftpHelper.isConnected() == false)
                {
                    return false;
                }

                if(fileItemList.Count > 0)
                {
                    Dictionary<string, List<string>> fileDic = new Dictionary<string, List<string>>();
                    for(int i = 0; i < fileItemList.Count; i++)
                    {
                        var fileItem = fileItemList[i];
                        // For uploads, the key is the remote directory taken from the formatted
                        // destination path, and the values are local source paths.
                        string dirPath = Path.GetDirectoryName(PelriBex.XCloud.Infrastructure.Utils.FTPUtil.FormatPath(fileItem.DstFilePath));
                        List<string> curFiles = new List<string>();
                        if (fileDic.ContainsKey(dirPath))
                        {
                            curFiles = fileDic[dirPath];
                            fileDic.Remove(dirPath);
                        }

                        curFiles.Add(fileItem.SrcFilePath);
                        fileDic.Add(dirPath, curFiles);
                    }

                    bool result = true;
                    if (ftpHelper != null)
                    {
                        foreach (var pair in fileDic)
                        {
                            if(!UploadFiles(pair.Value, pair.Key))
                            {
                                result = false;
                                break;
                            }
                        }
                    }

                    return result;
                }

                return false;
            }
            
        }

        /// <summary>
        /// Retries the whole group up to three times while the uploaded count falls short, then
        /// returns false. A full count on any attempt returns true at once.
        /// </summary>
        private bool UploadFiles(IEnumerable<string> localFiles, string remoteDic)
        {
            int tryNumber = 3;
            while (tryNumber > 0)
            {
                int num = ftpHelper.UploadFiles(localFiles, remoteDic);
                if (localFiles != null && num != localFiles.ToList().Count)
                {
                    tryNumber--;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Releasing does nothing for FTP transfers.
        /// </summary>
        public void Relase()
        {
        }

        /// <summary>
        /// The single-item overloads wrap the item in a one-item list, so they follow the batch
        /// rules, including the lock and the connection check.
        /// </summary>
        public bool Upload(FileItem fileItem)
        {
            return Upload(new List<FileItem>() { fileItem });
        }

        public bool Download(FileItem fileItem)
        {
            return Download(new List<FileItem>(){fileItem });
        }
    }
}
