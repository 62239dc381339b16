/*
 * Builds a request URL from a base URL and a key/value parameter map. AddParameter stores or
 * replaces parameters, and GetUriString (also returned by ToString) appends them as a query
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PelriBex.XCloud.Infrastructure.Http
{
    public class HttpUri
    {
        /// <summary>
        /// Base URL
        /// </summary>
        public string BaseUri
        {
            get; set;
        }

        /// <summary>
        /// 参数集合
        /// </summary>
        public IDictionary<string, string> ParameterCollection
        {
            get; set;
        }
        #region 构造函数
        public HttpUri(string baseUri, IDictionary<string, string> parameters)
        {
            this.BaseUri = baseUri;
            this.ParameterCollection = parameters;
        }
        public HttpUri(string baseUri)
        {
            this.BaseUri = baseUri;
            this.ParameterCollection = new Dictionary<string, string>();
        }
        #endregion

        public void AddParameter(string key, string value)
        {
            // A null or empty key or value is dropped without notice, so a parameter with an empty
            // value cannot be added this way.
            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value))
            {
                return;
            }
            if (ParameterCollection == null)
            {
                ParameterCollection = new Dictionary<string, string>();
            }
            // Removing and then adding replaces an existing key, so each key holds one value.
            if (ParameterCollection.ContainsKey(key))
            {
                ParameterCollection.Remove(key);
            }

            ParameterCollection.Add(key, value);
        }

        public string GetUriString()
        {
            var sb = new StringBuilder(BaseUri);
            if (ParameterCollection != null && ParameterCollection.Count > 0)
            {
                var uri = new Uri(BaseUri);
                string spl = string.IsNullOrEmpty(uri.Query) ? "?" : "&";
                sb.Append(spl);
                int i = 0;
                foreach (string key in ParameterCollection.Keys)
                {
                    if (i > 0)
                    {
                        // Only values are escaped with EscapeDataString; keys are written as they
                        // are, and a null value, possible through the dictionary constructor,
                        // becomes empty.
                        sb.AppendFormat("&{0}={1}", key, Uri.EscapeDataString(ParameterCollection[key] ?? string.Empty));
                    }
                    else
                    {
                        sb.AppendFormat("{0}={1}", key, Uri.EscapeDataString(ParameterCollection[key] ?? string.Empty));
                    }
                    i++;
                }
            }
            return sb.ToString();
        }

        public override string ToString()
        {
            return GetUriString();
        }
    }
}
