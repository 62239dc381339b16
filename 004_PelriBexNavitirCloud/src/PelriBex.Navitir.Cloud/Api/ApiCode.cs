/*
 * Status codes. Cloud replies are judged against OK and TOKEN_INVALID, while results handed to
 * callers carry codes such as SUCCESS, TOKEN_ERROR or EXCEPTION.
 */
namespace PelriBex.Navitir.Cloud.Api
{
    public static class ApiCode
    {
        public const int OK = 10000; //请求成功，code= 10000
        public const int TOKEN_INVALID = 13002;//token失效，code= 13002
        public const int SUCCESS = 200;//上位机请求成功
        public const int ERROR = 500;//上位机请求失败
        public const int TOKEN_ERROR = 501;//无效的token
        public const int EXCEPTION = 400;//上位机请求异常

        public const int TEMPLATE_NEED = 201;//需要添加
        public const int TEMPLATE_NONEED = 202;//无需添加
    }
}
