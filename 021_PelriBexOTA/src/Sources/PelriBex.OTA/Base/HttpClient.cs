/*
 * Sends an HTTP request described by a request object and turns the JSON reply into a typed
 * result. Get and Post pass the request to DoRequest, which calls Send to build and send an
 * HttpWebRequest. DoRequest then deserializes the body of a 200 response or throws HttpException.
 * One static cookie container is shared by every call, so cookies received from one response go
 * out with later requests to matching hosts.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace PelriBex.OTA.Base
{
    public class HttpClient
    {

        /// <summary>
        /// 微软官方建议：以下请求头不要直接使用，所以直接跳过
        /// </summary>
        private static readonly string[] StrictHeaders = new string[] {
        "Accept", "Connection", "Content-Length", "Content-Type", "Date",
        "Expect", "Host", "If-Modified-Since", "Range", "Referer",
        "Transfer-Encoding", "User-Agent","Proxy-Connection" };

        /// <summary>
        /// A single container shared by all requests in the process, which is how cookies persist
        /// across calls.
        /// </summary>
        static CookieContainer cookie = new CookieContainer();

        #region 请求相关
        /// <summary>
        /// HTTPS 证书验证
        /// </summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            // A certificate is accepted only when no policy error is reported, so a name mismatch
            // or an untrusted chain rejects it.
            return errors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// 提交请求
        /// </summary>
        /// <param name="request">请求实体</param>
        /// <param name="responseBody">返回值Body</param>
        /// <returns></returns>
        private static HttpStatusCode Send(BaseRequest request, ref string responseBody)
        {
            Encoding encode = request.RequestEncoding;
            // The callback is reassigned on every send, and because ServicePointManager is
            // process-wide it affects all HttpWebRequest connections in the process.
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);

            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(request.Uri.ToString());

            httpWebRequest.Method = request.Method.ToString();
            httpWebRequest.Accept = "application/json, application/xhtml+xml, text/*";
            httpWebRequest.ContentType = request.ContentType;
            httpWebRequest.CookieContainer = cookie;
            #region 配置请求头
            SetRequestHeader(httpWebRequest, request);

            #endregion


            #region 配置请求头体


            // A null or empty body writes nothing and leaves ContentLength unset, as for a typical
            // GET.
            if (!string.IsNullOrEmpty(request.Body))
            {
                byte[] bs = encode.GetBytes(request.Body);
                // The length is counted in encoded bytes rather than characters: "é" in UTF-8
                // counts as 2.
                httpWebRequest.ContentLength = bs.Length;
                httpWebRequest.GetRequestStream().Write(bs, 0, bs.Length);
            }
            #endregion

            HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse();
            // The body is read only for 200, and any other status leaves responseBody as it came
            // in, which is null from DoRequest.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                // The reply is decoded as UTF-8 whatever the request encoding or response charset.
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    responseBody = reader.ReadToEnd();
                }
            }
            return response.StatusCode;
        }


        private static void SetRequestHeader(HttpWebRequest httpWebRequest, BaseRequest request)
        {
            if (request != null && request.HeaderCollection != null && httpWebRequest != null)
            {
                foreach (KeyValuePair<string, string> header in request.HeaderCollection)
                {
                    // Contains compares case-sensitively, so "content-type" is not skipped and
                    // reaches Headers.Add.
                    if (!StrictHeaders.Contains(header.Key))
                    {
                        httpWebRequest.Headers.Add(header.Key, header.Value);
                    }
                }
            }
        }

        public static T DoRequest<T>(BaseRequest request)
        {
            string body = null;
            var result = Send(request, ref body);
            if (result == HttpStatusCode.OK)
            {
                // A JSON body of "null" yields default(T).
                return JsonConvert.DeserializeObject<T>(body);
            }
            else
            {
                // Only 200 counts as success, so even 201 Created is reported here with code 201.
                throw new HttpException((int)result, $"{request.Method?.ToString()} Error");
            }
        }

        /// <summary>
        /// 发送HTTP GET 请求
        /// </summary>
        public static T Get<T>(GetRequest request)
        {
            var result = DoRequest<T>(request);
            if (request == null)
            {
                throw new HttpException(-1, "Get Unknown Error");
            }
            return result;
        }

        /// <summary>
        /// 发送HTTP POST 请求
        /// </summary>
        public static T Post<T>(PostRequest request)
        {
            var result = DoRequest<T>(request);
            if (request == null)
            {
                throw new HttpException(-1, "Post Unknown Error");
            }
            return result;
        }
        #endregion
    }

}
