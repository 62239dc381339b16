/*
 * Extracts template zips, using an MD5 fingerprint file beside the target folder to skip
 * extraction while the zip is unchanged.
 */
namespace PelriBex.XCloud.Report.Service
{
    using PelriBex.XCloud.Infrastructure.Helper;
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    public class UnZipService
    {
        public bool UnZip(string zipFilePath, string unZipPath)
        {
            string hashcode = GetMD5HashFromFile(zipFilePath);
            // Fingerprint sits next to the folder, e.g. folder X\Report uses X\Report.template.
            var hashcodePath = unZipPath + ".template";
            // 压缩包未变化，无需重新解压
            if (File.Exists(hashcodePath) && string.Equals(File.ReadAllText(hashcodePath), hashcode))
            {
                return true;
            }
            // Old contents are removed first, so files dropped from a new zip do not linger.
            if (Directory.Exists(unZipPath))
            {
                Directory.Delete(unZipPath, true);
            }
            Directory.CreateDirectory(unZipPath);
            ZipHelper.UnZip(zipFilePath, unZipPath, true);
            // Written only after extraction returns, so an interrupted extraction is retried on
            // the next call.
            File.WriteAllText(hashcodePath, hashcode);
            return true;
        }

        /// <summary>
        /// Hex-encodes the 16-byte MD5 digest in lowercase, two characters per byte, giving 32
        /// characters; any failure, such as a missing file, is rethrown as a plain Exception
        /// carrying only the message.
        /// </summary>
        public static string GetMD5HashFromFile(string fileName)
        {
            try
            {
                byte[] hash;
                using (FileStream fileStream = new FileStream(fileName, FileMode.Open))
                {
                    MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                    hash = md5.ComputeHash(fileStream);
                }
                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    builder.Append(hash[i].ToString("x2"));
                }
                return builder.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("GetMD5HashFromFile() fail,error:" + ex.Message);
            }
        }
    }
}
