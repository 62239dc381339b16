/*
 * Holds two fixed counts, 36 and 32, and two settable integer properties, Password and MD5Code.
 */
namespace PelriBex.XCloud.Repository
{
    public class ZipFileConfig
    {
        public const int COUNT_PASSWORD = 36;

        public const int COUNT_MD5_CODE = 32;

        public int Password { get; set; }

        public int MD5Code { get; set; }
    }
}
