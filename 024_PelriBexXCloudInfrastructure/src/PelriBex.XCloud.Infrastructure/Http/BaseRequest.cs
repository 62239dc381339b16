/*
 * Base class holding what HttpClient needs to send a request: the target uri, content type,
 * method, body text with its encoding, cookies and extra headers. Subclasses fix Method and
 * usually set ContentType and Body. HttpClient encodes Body with RequestEncoding and copies
 * HeaderCollection onto the outgoing request.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;

namespace PelriBex.XCloud.Infrastructure.Http
{
    public abstract class BaseRequest
    {
        /// <summary>
        /// Api地址
        /// </summary>
        public HttpUri Uri { get; set; }
        /// <summary>
        /// 请求头
        /// </summary>
        public string ContentType { get; set; }

        /// <summary>
        /// 请求方式
        /// </summary>
        public virtual HttpMethod Method
        {
            // This is a getter-only auto property, so it stays null unless a subclass overrides
            // it, as GetRequest and PostRequest do.
            get;
        }

        /// <summary>
        /// 请求编码
        /// </summary>
        public Encoding RequestEncoding
        {
            get; set;
        }

        /// <summary>
        /// Http Cookie
        /// </summary>
        public CookieContainer Cookie { get; set; }

        /// <summary>
        /// HTTP 头
        /// </summary>
        public List<KeyValuePair<string, string>> HeaderCollection { get; set; }

        /// <summary>
        /// 请求体
        /// </summary>
        public virtual string Body
        {
            get; set;
        }


        #region 函数构造
        /// <summary>
        /// Creates the list on first use. Keys are compared ordinally and with case, and a
        /// duplicate key returns false without replacing anything, so the first value added for a
        /// key wins.
        /// </summary>
        public bool AddHeader(KeyValuePair<string, string> header)
        {
            if (HeaderCollection == null)
            {
                HeaderCollection = new List<KeyValuePair<string, string>>();
                HeaderCollection.Add(header);
                return true;
            }
            foreach (KeyValuePair<string, string> h in HeaderCollection)
            {
                if (string.Equals(h.Key, header.Key))
                {
                    return false;
                }
            }
            HeaderCollection.Add(header);
            return true;
        }

        public bool AddHeader(string key, string value)
        {
            return AddHeader(new KeyValuePair<string, string>(key, value));
        }

        /// <summary>
        /// RequestEncoding defaults to UTF-8 here; the uri overload below does not set it.
        /// GetRequest and PostRequest chain to this constructor.
        /// </summary>
        public BaseRequest()
        {
            this.RequestEncoding = Encoding.UTF8;
        }
        public BaseRequest(HttpUri uri)
        {
            this.Uri = uri;
        }
        #endregion
    }
}
