/*
 * Status codes stored in Result.Code: 1107 success, 500 server-reported failure, 400 caught
 * exception.
 */
namespace PelriBex.OTA.Base
{
    public static class ApiCode
    {
        public const int SUCCESS = 1107;
        public const int ERROR = 500;
        public const int EXCEPTION = 400;
    }
}
