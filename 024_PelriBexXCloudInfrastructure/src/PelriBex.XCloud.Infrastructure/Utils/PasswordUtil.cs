/*
 * Encrypts strings with DES in the provider's default mode and padding, using a key and IV fixed
 * in the class, and returns Base64 that Decryption turns back into the text. The string overloads
 * wrap the out-parameter ones, and only decryption catches errors, reporting them as false or
 * null.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PelriBex.XCloud.Infrastructure.Utils
{
    public static class PasswordUtil
    {
        private const string KEY_64 = "PLACEHLD";
        private const string IV_64 = "PLACEHLD";

        public static void Encryption(string srcStr,out string destStr)
        {
            // DES needs an 8-byte key and IV, taken from the ASCII bytes of the constants, so each
            // constant must stay exactly 8 ASCII characters or the key setup throws.
            byte[] key = Encoding.ASCII.GetBytes(KEY_64);
            byte[] iv = Encoding.ASCII.GetBytes(IV_64);
            using (var desDataProvider = new DESCryptoServiceProvider())
            {
                using (var memory = new MemoryStream())
                {
                    var stream = new CryptoStream(memory, desDataProvider.CreateEncryptor(key, iv), CryptoStreamMode.Write);
                    // The StreamWriter encodes as UTF-8 without a byte order mark, which the
                    // StreamReader in Decryption reads back.
                    var sw = new StreamWriter(stream);
                    sw.Write(srcStr);
                    sw.Flush();
                    // The writer flush pushes the text into the CryptoStream first;
                    // FlushFinalBlock then pads and writes the last block, without which the
                    // output would end short.
                    stream.FlushFinalBlock();
                    sw.Flush();
                    // GetBuffer can be longer than the data written, so only memory.Length bytes
                    // are encoded.
                    destStr = Convert.ToBase64String(memory.GetBuffer(), 0, (int)memory.Length);
                }
            }
        }

        public static string Encryption(string src)
        {
            var result = string.Empty;
            Encryption(src, out result);
            return result;
        }

        /// <summary>
        /// 解密 Encryption 的结果，失败返回false
        /// </summary>
        public static bool Decryption(string srcStr, out string destStr)
        {
            // destStr stays null on failure; any exception, such as bad Base64 or wrong padding,
            // ends in false.
            destStr = null;
            try
            {
                byte[] key = Encoding.ASCII.GetBytes(KEY_64);
                byte[] iv = Encoding.ASCII.GetBytes(IV_64);
                using (var desDataProvider = new DESCryptoServiceProvider())
                {
                    using (var memory = new MemoryStream(Convert.FromBase64String(srcStr)))
                    {
                        var stream = new CryptoStream(memory, desDataProvider.CreateDecryptor(key, iv), CryptoStreamMode.Read);
                        var sr = new StreamReader(stream);
                        destStr = sr.ReadToEnd();
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 解密，失败返回null
        /// </summary>
        public static string Decryption(string src)
        {
            string result;
            return Decryption(src, out result) ? result : null;
        }
    }
}
