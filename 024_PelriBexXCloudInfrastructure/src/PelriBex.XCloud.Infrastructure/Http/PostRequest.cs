/*
 * POST request base: Method is fixed to POST, and chaining to base() gives it UTF-8
 * RequestEncoding before the uri is set.
 */
using System;
using System.Net.Http;

namespace PelriBex.XCloud.Infrastructure.Http
{
    /// <summary>
    /// HTTP POST请求
    /// </summary>
    public class PostRequest : BaseRequest
    {
        public override HttpMethod Method => HttpMethod.Post;
        public PostRequest(HttpUri uri) : base()
        {
            this.Uri = uri;
        }
    }
}
