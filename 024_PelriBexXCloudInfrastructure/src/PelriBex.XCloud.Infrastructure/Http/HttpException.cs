/*
 * Exception carrying an HTTP status code. HttpClient throws it with the status of a non-200
 * response, or with -1 from Post. Message is overridden to return the text passed to the
 * constructor, because that text is not given to the base Exception.
 */
using System;

namespace PelriBex.XCloud.Infrastructure.Http
{
    //自定义一个异常类
    public class HttpException : Exception
    {
        private string _Message;

        /// <summary>
        /// HTTP状态码
        /// </summary>
        public int HttpStatus
        {
            get; private set;
        }

        public override string Message => _Message;

        public HttpException(int httpStatus, string message)
        {
            HttpStatus = httpStatus;
            _Message = message;
        }
    }
}
