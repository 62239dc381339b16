/*
 * Static HTTP helper built on HttpWebRequest. Every public call goes through GetResponse, which
 * builds the web request from a BaseRequest, writes the body bytes and returns the response even
 * for error statuses. DoRequest then deserializes a 200 body from JSON into T and turns any other
 * status into an HttpException. Download instead streams a 200 body to a file and reports other
 * statuses in a Response<object>. A single static CookieContainer is attached to every request, so
 * cookies from one response go out with later requests from any caller.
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

namespace PelriBex.XCloud.Infrastructure.Http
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
        /// Shared by every request in the process and never cleared here.
        /// </summary>
        static CookieContainer cookie = new CookieContainer();

        #region 请求相关
        /// <summary>
        /// HTTPS 证书验证
        /// </summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            // A server certificate is accepted when the SSL policy reports no errors.
            return errors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// 提交请求，返回HTTP响应（错误状态码也作为响应返回）
        /// </summary>
        /// <param name="request">请求实体</param>
        /// <param name="body">请求体</param>
        /// <returns></returns>
        private static HttpWebResponse GetResponse(BaseRequest request, byte[] body)
        {
            // This callback is process-wide, so assigning it affects every HttpWebRequest in the
            // application, not just this one.
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);

            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(request.Uri.ToString());

            httpWebRequest.Method = request.Method.ToString();
            httpWebRequest.Accept = "application/json, application/xhtml+xml, text/*";
            // Comes straight from the request and may be null, for example on a GetRequest, which
            // sets no content type.
            httpWebRequest.ContentType = request.ContentType;
            httpWebRequest.CookieContainer = cookie;
            #region 配置请求头
            SetRequestHeader(httpWebRequest, request);

            #endregion


            #region 配置请求头体


            // ContentLength must be set before GetRequestStream. A non-GET request with no body
            // explicitly sends Content-Length: 0.
            if (body != null && body.Length > 0)
            {
                httpWebRequest.ContentLength = body.Length;
                using (Stream stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }
            else if (request.Method != HttpMethod.Get)
            {
                httpWebRequest.ContentLength = 0;
            }
            #endregion

            try
            {
                return (HttpWebResponse)httpWebRequest.GetResponse();
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                return (HttpWebResponse)ex.Response;
            }
        }

        /// <summary>
        /// 提交请求
        /// </summary>
        /// <param name="request">请求实体</param>
        /// <param name="body">请求体</param>
        /// <param name="responseBody">返回值Body</param>
        /// <returns></returns>
        private static HttpStatusCode Send(BaseRequest request, byte[] body, ref string responseBody)
        {
            using (HttpWebResponse response = GetResponse(request, body))
            {
                // The body is read only for 200, and always as UTF-8. For any other status,
                // responseBody keeps the value it was passed.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        responseBody = reader.ReadToEnd();
                    }
                }
                return response.StatusCode;
            }
        }


        private static void SetRequestHeader(HttpWebRequest httpWebRequest, BaseRequest request)
        {
            if (request != null && request.HeaderCollection != null && httpWebRequest != null)
            {
                foreach (KeyValuePair<string, string> header in request.HeaderCollection)
                {
                    if (!StrictHeaders.Contains(header.Key))
                    {
                        httpWebRequest.Headers.Add(header.Key, header.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Body is encoded with RequestEncoding. A null or empty Body sends no content.
        /// </summary>
        public static T DoRequest<T>(BaseRequest request)
        {
            byte[] body = string.IsNullOrEmpty(request.Body) ? null : request.RequestEncoding.GetBytes(request.Body);
            return DoRequest<T>(request, body);
        }

        private static T DoRequest<T>(BaseRequest request, byte[] body)
        {
            string responseBody = null;
            var result = Send(request, body, ref responseBody);
            // Only 200 counts as success. For example, a 204 or a 404 throws HttpException with
            // HttpStatus 204 or 404 and the message "POST Error" for a POST.
            if (result == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<T>(responseBody);
            }
            else
            {
                throw new HttpException((int)result, $"{request.Method?.ToString()} Error");
            }
        }

        /// <summary>
        /// 发送HTTP POST 请求
        /// </summary>
        public static T Post<T>(PostRequest request)
        {
            // A non-200 status comes out of DoRequest as an HttpException before the check below
            // runs.
            var result = DoRequest<T>(request);
            if (request == null)
            {
                throw new HttpException(-1, "Post Unknown Error");
            }
            return result;
        }

        /// <summary>
        /// 上传文件（multipart/form-data）
        /// </summary>
        public static Response<T> Upload<T>(UploadRequest request)
        {
            // Sends the multipart bytes built by GetFormData instead of encoding Body, and reads
            // the JSON reply as Response<T>.
            return DoRequest<Response<T>>(request, request.GetFormData());
        }

        /// <summary>
        /// 下载文件（GET）
        /// </summary>
        public static Response<object> Download(DownloadGetRequest request)
        {
            return Download(request, request.LocalFilePath);
        }

        /// <summary>
        /// 下载文件（POST）
        /// </summary>
        public static Response<object> Download(DownloadPostRequest request)
        {
            return Download(request, request.LocalFilePath);
        }

        /// <summary>
        /// 下载到本地文件：HTTP 200 时写入文件，Code=200；否则Code为HTTP状态码
        /// </summary>
        private static Response<object> Download(BaseRequest request, string localFilePath)
        {
            byte[] body = string.IsNullOrEmpty(request.Body) ? null : request.RequestEncoding.GetBytes(request.Body);
            using (HttpWebResponse response = GetResponse(request, body))
            {
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    // No file is written here, and any existing file at localFilePath is left
                    // unchanged.
                    return new Response<object>() { Code = (int)response.StatusCode, Message = response.StatusDescription };
                }
                // GetFullPath resolves a relative path against the current directory, so
                // GetDirectoryName returns a real folder, which is created if it is missing.
                string dir = Path.GetDirectoryName(Path.GetFullPath(localFilePath));
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                using (Stream stream = response.GetResponseStream())
                using (FileStream fs = new FileStream(localFilePath, FileMode.Create, FileAccess.Write))
                {
                    stream.CopyTo(fs);
                }
                return new Response<object>() { Code = (int)HttpStatusCode.OK };
            }
        }
        #endregion
    }

}
