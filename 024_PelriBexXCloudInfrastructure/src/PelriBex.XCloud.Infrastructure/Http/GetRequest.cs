/*
 * GET request with no body: Body is forced to null, so HttpClient sends neither content nor a
 * Content-Length.
 */
using System;
using System.Net.Http;

namespace PelriBex.XCloud.Infrastructure.Http
{
    public class GetRequest : BaseRequest
    {
        public override HttpMethod Method => HttpMethod.Get;
        public override string Body => null;
        public GetRequest(HttpUri uri) : base()
        {
            Uri = uri;
        }
    }
}
