/*
 * Computes a file's MD5 as 32 lowercase hex characters, optionally leaving out a fixed number of
 * bytes at its start or end; the one-argument overload leaves out none.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PelriBex.XCloud.Infrastructure.Utils
{
    /// <summary>
    /// MD5工具
    /// </summary>
    public static class Md5Util
    {
        /// <summary>
        /// 文件的MD5（32位小写十六进制）
        /// </summary>
        public static string GetMD5ByHashAlgorithm(string path)
        {
            return GetMD5ByHashAlgorithm(path, 0, SeekOrigin.End);
        }

        /// <summary>
        /// 文件的MD5，不计文件尾部(SeekOrigin.End)或头部(SeekOrigin.Begin)的length个字节
        /// </summary>
        public static string GetMD5ByHashAlgorithm(string path, int length, SeekOrigin origin)
        {
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (var md5 = MD5.Create())
            {
                // With SeekOrigin.End hashing starts at 0 and stops length bytes before the end;
                // any other origin starts at length and runs to the end, so a 100-byte file with
                // length 16 hashes bytes 0–83 or 16–99.
                fs.Position = origin == SeekOrigin.End ? 0 : length;
                long count = fs.Length - length;
                byte[] buffer = new byte[81920];
                int read;
                // Each read is capped at the bytes still wanted, so an excluded tail is never
                // hashed; a read of 0 at end of file also ends the loop.
                while (count > 0 && (read = fs.Read(buffer, 0, (int)System.Math.Min(buffer.Length, count))) > 0)
                {
                    md5.TransformBlock(buffer, 0, read, null, 0);
                    count -= read;
                }
                // The empty final block finishes the hash, which must happen before md5.Hash can
                // be read.
                md5.TransformFinalBlock(buffer, 0, 0);
                StringBuilder sb = new StringBuilder();
                foreach (byte b in md5.Hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
