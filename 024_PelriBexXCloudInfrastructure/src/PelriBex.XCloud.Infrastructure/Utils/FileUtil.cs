/*
 * Small file helpers: Base64 encoding of a file's bytes or of a UTF-8 string, a test for whether a
 * file is in use, and a byte write that creates the folder first. FileToBase64String returns ""
 * for a missing path. WriteByteToFile logs failures through Logger.Error and returns false.
 */
using System;
using System.IO;
using System.Text;
using PelriBex.XCloud.Infrastructure.Log;

namespace PelriBex.XCloud.Infrastructure.Utils
{
    /// <summary>
    /// 文件工具
    /// </summary>
    public static class FileUtil
    {
        /// <summary>
        /// 文件内容转为Base64字符串，文件不存在时返回空字符串
        /// </summary>
        public static string FileToBase64String(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return string.Empty;
            }
            // The whole file is loaded into memory before encoding.
            return Convert.ToBase64String(File.ReadAllBytes(path));
        }

        /// <summary>
        /// 字符串(UTF-8)转为Base64字符串
        /// </summary>
        public static string StringToBase64String(string str)
        {
            // Null is treated as empty, which yields "".
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(str ?? string.Empty));
        }

        /// <summary>
        /// 文件是否被其他程序占用
        /// </summary>
        public static bool IsFileOpened(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            try
            {
                // Opening with FileShare.None fails with an IOException when another handle is
                // open, and that is read as "in use". Other exceptions, such as
                // UnauthorizedAccessException for a read-only file, are not caught and propagate.
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }

        /// <summary>
        /// 字节写入文件，失败返回false
        /// </summary>
        public static bool WriteByteToFile(byte[] data, string path)
        {
            try
            {
                // GetFullPath resolves a relative path first, so the directory to create is never
                // empty.
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // Replaces any existing file at the path.
                File.WriteAllBytes(path, data);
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
