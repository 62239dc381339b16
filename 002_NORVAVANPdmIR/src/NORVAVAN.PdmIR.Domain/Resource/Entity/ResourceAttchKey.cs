/*
 * Resource key for attachments that adds a short hash tag of a file path to the image type and ID.
 * It is built either from a path, which gets hashed, or from the string form type-tag-id; IsExist
 * tests whether another path hashes to the same tag.
 */
using PelriBex.Navitir.Types;
using System;
using System.Linq;
using System.Text;

namespace NORVAVAN.PdmIR.Domain.Resource.Entity
{
    public class ResourceAttchKey : BaseResourceKey
    {
        public string Md5 { get; private set; }

        public FileImageType Type { get; private set; }

        public ResourceAttchKey(string key)
        {
            // A string that doesn't split into exactly three parts leaves all properties unset; a
            // non-numeric first part makes int.Parse throw.
            var attchs = key.Split('-');
            if (attchs.Count() == 3)
            {
                this.Type = (FileImageType)int.Parse(attchs[0]);
                this.Md5 = attchs[1];
                this.ID = attchs[2];
            }
        }

        public ResourceAttchKey(string id, FileImageType fileImageType, string path)
        {
            this.ID = id;
            this.Type = fileImageType;
            this.Md5 = UseMD5(path);
        }

        static string UseMD5(string ConvertString)
        {

            var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            // Hashes the path's bytes in the system default encoding and keeps hash bytes 4 to 11
            // as dash-separated hex; the next line drops the dashes, lowercases and keeps four
            // characters, which are bytes 4 and 5, so AB-CD-… becomes abcd.
            var result = BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.Default.GetBytes(ConvertString)), 4, 8);
            result = result.Replace("-", "").ToLower().Substring(0, 4);
            return result;
        }

        public bool IsExist(string path)
        {
            if (UseMD5(path) == Md5)
            {
                return true;
            }
            return false;
        }

    }
}
