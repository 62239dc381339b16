namespace PelriBex.XCloud.Infrastructure.Http
{
    /// <summary>
    /// 分页接口返回
    /// </summary>
    public class PageResponse<T> : Response<T>
    {
        /// <summary>
        /// 总行数
        /// </summary>
        public int Rows { get; set; }

        /// <summary>
        /// 总页数
        /// </summary>
        public int Pages { get; set; }

        /// <summary>
        /// 当前页
        /// </summary>
        public int CurrentPage { get; set; }

        /// <summary>
        /// 每页行数
        /// </summary>
        public int PageSize { get; set; }
    }
}
