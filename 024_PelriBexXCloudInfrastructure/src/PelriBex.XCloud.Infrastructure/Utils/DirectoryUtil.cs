/*
 * Tests write access to a directory by creating and deleting an empty, uniquely named .tmp file.
 * It returns false for a missing directory or on any exception.
 */
using System;
using System.IO;

namespace PelriBex.XCloud.Infrastructure.Utils
{
    /// <summary>
    /// 目录工具
    /// </summary>
    public static class DirectoryUtil
    {
        /// <summary>
        /// 目录（或盘符）是否存在且可写：写入并删除一个临时文件
        /// </summary>
        public static bool IsWritable(string dir)
        {
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
            {
                return false;
            }
            try
            {
                // The Guid name avoids overwriting an existing file in the folder.
                string testFile = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".tmp");
                File.WriteAllText(testFile, string.Empty);
                File.Delete(testFile);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
