namespace PelriBex.Navitir.Device.Api
{
    /// <summary>
    /// Api返回的code码，标识请求的状态.
    /// </summary>
    public static class ApiCode
    {
        /// <summary>
        /// 正常.
        /// </summary>
        public const int OK = 0;
    }
}
