/*
 * Encodes a string's UTF-8 bytes as Base64, so "ab" becomes "YWI="; if encoding throws, the input
 * is returned unchanged.
 */
using System;
using System.Text;

namespace PelriBex.Navitir.WebApp.Utils
{
    public static class StringUtil
    {
        public static String StringToBase64(this String str)
        {
            try
            {
                str = Convert.ToBase64String(Encoding.UTF8.GetBytes(str.ToCharArray()));
            }
            catch (Exception)
            {
            }

            return str;
        }
    }
}
