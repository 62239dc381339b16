using Newtonsoft.Json;

namespace PelriBex.Navitir.Cloud.Model
{
    /// <summary>
    /// 异步回调结果基类
    /// </summary>
    public class CloudApiResult
    {
        /// <summary>
        /// 错误码
        /// 0,成功
        /// 1001 当前登录账号没有访问权限(账号有系统针对不同租户管理的问题，不是所有租户都包含了当前账号)
        /// 1002 接口访问非法(没有调用接口的必要参数)
        /// 1003 必要信息缺失(接口调用中缺少必要的信息)
        /// 1004 token验证不通过
        /// 2001 错误账号或密码
        /// 2002 登录账号不存在
        /// 2003 域名或租户不存在
        /// 9999 未知错误
        /// </summary>
        public int Code { get; set; }

        public bool IsSuccess { get; private set; }

        public string Message { get; set; }

        public CloudApiResult(bool success) {
            this.IsSuccess = success;
        }
    }

    /// <summary>
    /// 请求结果，泛型方式
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CloudApiResult<T> : CloudApiResult
    {
        public T Data { get; set; }

        public CloudApiResult(bool success) : base(success) { }
    }

    /// <summary>
    /// 返回请求分页数据
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CloudApiPageResult<T> : CloudApiResult<T>
    {
        /// <summary>
        /// 服务端总行数
        /// </summary>
        public int Rows { get; set; }

        #region 响应时页码和每页数量都是请求时参数

        /// <summary>
        /// 每页数量
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// 当前第几页
        /// </summary>
        public int CurrentPage { get; set; }

        #endregion

        /// <summary>
        /// 总页数
        /// </summary>
        public int Pages { get; set; }

        public CloudApiPageResult(bool success) : base(success) { }
    }
}
