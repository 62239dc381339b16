/*
 * FTP client built on FtpWebRequest that checks a server is reachable, downloads a list of remote
 * files into a local folder, and uploads local files into a remote folder. Every request comes
 * from Request, which builds the URI from the stored config and uses binary mode, the configured
 * credentials and a 10-second timeout. All paths first pass through ToFtpPath, which turns
 * backslashes into slashes and starts the result with exactly one slash. Transfers go file by
 * file: a file that throws is skipped and the returned count only counts files that finished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace PelriBex.XCloud.Infrastructure.FTP
{
    /// <summary>
    /// FTP客户端（基于FtpWebRequest）
    /// </summary>
    public class FtpHelper
    {
        /// <summary>
        /// The host, port, user name and password are read again on every request, so all calls on
        /// this instance use the same server.
        /// </summary>
        private readonly FtpConfig config;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="config">FTP配置</param>
        public FtpHelper(FtpConfig config)
        {
            this.config = config;
        }

        /// <summary>
        /// 是否能连接到FTP服务
        /// </summary>
        public bool isConnected()
        {
            // Any failure at all, such as a bad host, a login refusal or a timeout, is reported as
            // false rather than thrown.
            try
            {
                // A directory listing of the root is used as the test; the response is only opened
                // and disposed, and its content is never read.
                using (Request("/", WebRequestMethods.Ftp.ListDirectory).GetResponse())
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 下载文件到本地目录
        /// </summary>
        /// <param name="localDir">本地目录</param>
        /// <param name="remoteFiles">远程文件</param>
        /// <returns>下载成功的文件数</returns>
        public int DownloadFiles(string localDir, List<string> remoteFiles)
        {
            int count = 0;
            // The local folder is created up front; this does nothing if it already exists.
            Directory.CreateDirectory(localDir);
            foreach (string remoteFile in remoteFiles)
            {
                try
                {
                    // The local name is the last segment of the normalized remote path. For
                    // example, "a\b\c.jpg" becomes "/a/b/c.jpg" and then "c.jpg". Two remote files
                    // with the same name write to the same local file, and File.Create overwrites
                    // an existing one.
                    string localFile = Path.Combine(localDir, Path.GetFileName(ToFtpPath(remoteFile)));
                    using (WebResponse response = Request(remoteFile, WebRequestMethods.Ftp.DownloadFile).GetResponse())
                    using (Stream stream = response.GetResponseStream())
                    using (FileStream file = File.Create(localFile))
                    {
                        stream.CopyTo(file);
                    }
                    // The count only goes up after the copy finishes, so files that failed are not
                    // counted.
                    count++;
                }
                catch (Exception)
                {
                }
            }
            return count;
        }

        /// <summary>
        /// 上传本地文件到远程目录
        /// </summary>
        /// <param name="localFiles">本地文件</param>
        /// <param name="remoteDir">远程目录</param>
        /// <returns>上传成功的文件数</returns>
        public int UploadFiles(IEnumerable<string> localFiles, string remoteDir)
        {
            // The remote folder chain is created before any upload. Errors other than WebException
            // from that step are thrown out of UploadFiles itself, because this call is outside
            // the per-file try.
            MakeDirectory(remoteDir);
            int count = 0;
            foreach (string localFile in localFiles)
            {
                try
                {
                    // For example, with remoteDir "up\day" and a local file "C:\x.jpg", the target
                    // is "/up/day/x.jpg". With an empty remoteDir, the path "//x.jpg" is collapsed
                    // to "/x.jpg" by ToFtpPath inside Request.
                    FtpWebRequest request = Request(ToFtpPath(remoteDir) + "/" + Path.GetFileName(localFile), WebRequestMethods.Ftp.UploadFile);
                    using (FileStream file = File.OpenRead(localFile))
                    using (Stream stream = request.GetRequestStream())
                    {
                        // The request stream must be closed, which the using block does, before
                        // GetResponse below. The upload is only finished once that response
                        // arrives.
                        file.CopyTo(stream);
                    }
                    request.GetResponse().Close();
                    count++;
                }
                catch (Exception)
                {
                }
            }
            return count;
        }

        /// <summary>
        /// 逐级创建远程目录（已存在时忽略错误）
        /// </summary>
        private void MakeDirectory(string remoteDir)
        {
            string path = "";
            // Each level is created in turn. For example, "/a/b" asks for "/a" and then "/a/b",
            // because a single request cannot create missing parent folders.
            foreach (string part in ToFtpPath(remoteDir).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                path += "/" + part;
                try
                {
                    // A WebException, such as the one the server gives when a folder already
                    // exists, is ignored and the loop goes on to the next level.
                    Request(path, WebRequestMethods.Ftp.MakeDirectory).GetResponse().Close();
                }
                catch (WebException)
                {
                }
            }
        }

        private FtpWebRequest Request(string remotePath, string method)
        {
            // UriBuilder joins the ftp scheme, the configured host and port, and the normalized
            // path into one request URI.
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new UriBuilder("ftp", config.Host, config.Port, ToFtpPath(remotePath)).Uri);
            request.Method = method;
            request.Credentials = new NetworkCredential(config.UserName, config.Password);
            request.UseBinary = true;
            // FtpWebRequest.Timeout is in milliseconds, so each request waits up to 10 seconds.
            request.Timeout = 10000;
            return request;
        }

        private static string ToFtpPath(string path)
        {
            // A null path gives "/". Backslashes become slashes, and any number of leading slashes
            // are reduced to one. For example, "\\a\b" becomes "/a/b".
            return "/" + (path ?? "").Replace('\\', '/').TrimStart('/');
        }
    }
}
