/*
 * Wraps SharpZipLib to pack a list of files into an archive and to extract an archive into a
 * directory, either one optionally protected by a password. Both methods catch every exception,
 * write it through Logger.Error and return false, so callers learn of failure from the bool result
 * and not from an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using PelriBex.XCloud.Infrastructure.Log;

namespace PelriBex.XCloud.Infrastructure.Helper
{
    /// <summary>
    /// 压缩/解压（SharpZipLib），可带密码
    /// </summary>
    public static class ZipHelper
    {
        /// <summary>
        /// 压缩文件列表；不存在的文件跳过
        /// </summary>
        /// <param name="files">文件列表</param>
        /// <param name="zipPath">压缩包路径</param>
        /// <param name="keepDirectory">是否保留文件的目录结构，否则只以文件名存放</param>
        /// <param name="password">密码，空为不加密</param>
        public static bool Zip(List<string> files, string zipPath, bool keepDirectory = false, string password = "")
        {
            try
            {
                // File.Create replaces any existing archive at zipPath. Disposing the zip stream
                // at the end of the using finishes the archive.
                using (ZipOutputStream zipStream = new ZipOutputStream(File.Create(zipPath)))
                {
                    // An empty password leaves the archive unencrypted.
                    if (!string.IsNullOrEmpty(password))
                    {
                        zipStream.Password = password;
                    }
                    // Entry names are compared without regard to case. When keepDirectory is
                    // false, two files with the same name in different folders collide, and the
                    // later one in the list is left out.
                    HashSet<string> entryNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    foreach (string file in files)
                    {
                        if (string.IsNullOrEmpty(file) || !File.Exists(file))
                        {
                            continue;
                        }
                        // CleanName removes the drive and leading separator and turns backslashes
                        // into forward slashes. For example, C:\data\a.txt becomes data/a.txt.
                        string entryName = keepDirectory ? ZipEntry.CleanName(file) : Path.GetFileName(file);
                        if (!entryNames.Add(entryName))
                        {
                            continue;
                        }
                        // Each entry's timestamp is taken from the file's last write time.
                        zipStream.PutNextEntry(new ZipEntry(entryName) { DateTime = File.GetLastWriteTime(file) });
                        using (FileStream fs = File.OpenRead(file))
                        {
                            fs.CopyTo(zipStream);
                        }
                        zipStream.CloseEntry();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 解压到目录
        /// </summary>
        /// <param name="zipPath">压缩包路径</param>
        /// <param name="destDir">目标目录</param>
        /// <param name="overwrite">是否覆盖已有文件</param>
        /// <param name="fileFilter">文件过滤（SharpZipLib 的过滤表达式），空为全部</param>
        /// <param name="password">密码，空为无密码</param>
        public static bool UnZip(string zipPath, string destDir, bool overwrite, string fileFilter = "", string password = "")
        {
            try
            {
                FastZip fastZip = new FastZip();
                if (!string.IsNullOrEmpty(password))
                {
                    fastZip.Password = password;
                }
                // A null directory filter extracts every folder, and the final true restores the
                // archive's timestamps on the extracted files. With Overwrite.Never, files that
                // already exist in destDir are left as they are.
                fastZip.ExtractZip(zipPath, destDir, overwrite ? FastZip.Overwrite.Always : FastZip.Overwrite.Never, null, fileFilter, null, true);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
                return false;
            }
        }
    }
}
