/*
 * Accepts a domain only if it is exactly pdmir.lanrorel.example or navitir.lanrorel.example, or
 * either of these with one extra label of word characters before "example", such as
 * pdmir.lanrorel.abc.example.
 */
using System.Text.RegularExpressions;

namespace NORVAVAN.PdmIR.Application.Utils
{
    public static class DomainUtil
    {
        /// <summary>
        /// 对域名进行合法性校验
        /// </summary>
        /// <param name="domain">域名</param>
        /// <returns>是否为合法的域名</returns>
        public static bool CheckDomain(string domain)
        {
            if (!Regex.IsMatch(domain, "^((pdmir\\.lanrorel\\.)(\\w+\\.)(example)|(pdmir\\.lanrorel\\.example))$")
                && !Regex.IsMatch(domain, "^((navitir\\.lanrorel\\.)(\\w+\\.)(example)|(navitir\\.lanrorel\\.example))$"))
            {
                return false;
            }

            return true;
        }
    }
}
