namespace PelriBex.XCloud.Infrastructure.Http
{
    /// <summary>
    /// 接口返回
    /// </summary>
    public class Response<T>
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// 返回信息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 返回数据
        /// </summary>
        public T Data { get; set; }
    }
}
