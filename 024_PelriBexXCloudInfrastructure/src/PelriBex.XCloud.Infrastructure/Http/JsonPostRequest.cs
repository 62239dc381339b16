/*
 * POST request whose body is the Json.NET serialization of the given object. A null object leaves
 * Body unset, so HttpClient sends Content-Length 0.
 */
using Newtonsoft.Json;

namespace PelriBex.XCloud.Infrastructure.Http
{
    public class JsonPostRequest<T> : PostRequest
    {
        public JsonPostRequest(HttpUri uri, T body) : base(uri)
        {
            if (body != null)
            {
                Body = JsonConvert.SerializeObject(body);
            }
            ContentType = "application/json";
        }
    }
}
