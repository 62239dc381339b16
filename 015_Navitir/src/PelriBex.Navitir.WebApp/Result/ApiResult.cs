using PelriBex.Navitir.WebApp.Utils;
using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Result
{
    /// <summary>
    /// Api返回结果基类
    /// </summary>
    public class ApiResult
    {
        /// <summary>
        /// 返回code
        /// </summary>
        [JsonProperty("code")]
        public int Code { get; set; }

        /// <summary>
        /// 返回说明
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// 实体对象
        /// </summary>
        [JsonProperty("data")]
        public object Data { get; set; }

        /// <summary>
        /// 成功结果
        /// </summary>
        public void IsSuccess()
        {
            this.Message = "success";
            // Code 1 marks success. Failures carry an ApiCode value or 9999.
            this.Code = 1;
        }

        /// <summary>
        /// 失败结果
        /// </summary>
        /// <param name="message">失败原因</param>
        public void IsFailed(string message)
        {
            // 9999 is not among the ApiCode constants, so a free-text failure has its own code.
            this.Code = 9999;
            this.Message = message;
        }

        /// <summary>
        /// IF failed.
        /// </summary>
        /// <param name="code">Code.</param>
        public void IsFailed(int code)
        {
            this.Code = code;
            this.Message = code.GetDescription();
        }
    }

    /// <summary>
    /// Api返回结果
    /// </summary>
    public class ApiResult<T> : ApiResult
    {
        /// <summary>
        /// 指定类型对象
        /// </summary>
        [JsonProperty("data")]
        public new T Data { get; set; }

        /// <summary>
        /// 查询成功
        /// </summary>
        /// <param name="result">返回的数据集合</param>
        public void IsSuccess(T result)
        {
            // This sets the Data of type T that hides the base Data. The base object property is
            // not set here, so code reading through an ApiResult reference sees no data.
            this.Code = 1;
            this.Message = "success";
            this.Data = result;
        }

        /// <summary>
        ///  查询成功
        /// </summary>
        public void IsSuccess(string message, T result)
        {
            this.Code = 1;
            this.Message = message;
            this.Data = result;
        }
    }
}
