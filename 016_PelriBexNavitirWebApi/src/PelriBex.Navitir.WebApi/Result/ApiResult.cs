/*
 * Defines the response envelope the API returns: an integer code, a message, a data payload and a
 * millisecond UTC timestamp, each with a fixed lowercase JSON name. ApiCode groups codes by range:
 * 1000x token, 1100x login, 1200x time, 2000x ledger, 3000x task. IsFailed looks up message text
 * through CodeHelper, and the generic subclass adds a typed payload. PageInfo<T> describes one
 * page of a list result.
 */
using PelriBex.Navitir.WebApi.Common;
using Newtonsoft.Json;
using System;

namespace PelriBex.Navitir.WebApi.Result
{
    /// <summary>
    /// API错误码
    /// </summary>
    public class ApiCode
    {
        /// <summary>
        /// Zero is the only success code; every failure code below is non-zero.
        /// </summary>
        public const int Success = 0;
        /// <summary>
        /// 登录相关
        /// </summary>
        public const int Login_Not_Obtained = 11000;
        public const int Login_AppKey_Lost = 11001;
        public const int Login_AppSecret_Lost = 11002;
        public const int Login_AppKey_Empty = 11003;
        public const int Login_AppSecret_Empty = 11004;
        public const int Login_Not_Match = 11005;
        public const int Login_Serialization_Failed = 11006;

        /// <summary>
        /// Token
        /// </summary>
        public const int Token_Time_Out = 10001;
        public const int Token_Format_Wrong = 10002;
        public const int Token_Not_Match = 10003;
        public const int Token_Not_Exist = 10004;

        /// <summary>
        /// 台账
        /// </summary>
        public const int Ledger_Site_Lost = 20001;
        public const int Ledger_Not_Exist = 20002;
        public const int Ledger_Point_Lost = 20004;
        public const int Ledger_Point_NotExist = 20003;

        /// <summary>
        /// 时间异常
        /// </summary>
        public const int Time_Start_Lost = 12001;
        public const int Time_Start_Format = 12002;
        public const int Time_End_Lost = 12003;
        public const int Time_End_Format = 12004;
        public const int Time_Start_End = 12005;
        /// <summary>
        /// 任务
        /// </summary>
        public const int Task_ID_Lost = 30001;
        public const int Task_Not_Exist = 30002;
    }

    public class ApiResult
    {
        public ApiResult()
        {
        }

        [JsonProperty("code")]
        public int Code { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("data")]
        public object Data { get; set; }

        public void IsSuccess()
        {
            this.Message = "success";
            this.Code = ApiCode.Success;
        }

        public void IsFailed(int code)
        {
            // The text comes from code.config through CodeHelper; a code with no entry yields its
            // own number as text.
            this.Message = CodeHelper.GetMessage(code);
            this.Code = code;
        }

        [JsonProperty("timestamp")]
        public long Timestamp
        {
            // Set once when the object is built, so it records creation time, not serialization
            // time. It counts milliseconds since the Unix epoch, so 1.5 seconds after the epoch
            // gives 1500.
            get;
        } = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds);

        /// <summary>
        /// 分页模型定义
        /// </summary>
        public class PageInfo
        {
            public int page;
            public int pageCount;
            public int pageSize;
        }
    }

    public class ApiResult<T> : ApiResult
    {
        /// <summary>
        /// This declaration hides the base Data with a typed property under the same JSON name.
        /// IsSuccess(T) sets only this typed one, and the base Data is left untouched.
        /// </summary>
        [JsonProperty("data")]
        public T Data { get; set; }

        public void IsSuccess(T result)
        {
            this.Message = "success";
            this.Code = ApiCode.Success;
            this.Data = result;
        }
    }

    /// <summary>
    /// 定义分页数据信息
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PageInfo<T>
    {
        /// <summary>
        /// 当前页
        /// </summary>
        [JsonProperty("page")]
        public int Page
        {
            get; set;
        }
        /// <summary>
        /// 页大小
        /// </summary>
        [JsonProperty("size")]
        public int Size
        {
            get; set;
        }
        /// <summary>
        /// 总数
        /// </summary>
        [JsonProperty("total")]
        public int Total
        {
            get; set;
        }

        /// <summary>
        /// Not computed in this class; whoever fills the page sets it. For example, 45 items at
        /// size 20 fill 3 pages.
        /// </summary>
        [JsonProperty("totalPage")]
        public int TotalPage
        {
            get; set;
        }

        [JsonProperty("list")]
        public System.Collections.Generic.IEnumerable<T> Datas
        {
            get; set;
        }
    }
}
