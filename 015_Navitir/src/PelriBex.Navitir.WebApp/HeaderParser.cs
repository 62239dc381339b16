/*
 * Wraps an OWIN environment's request-header dictionary and returns the first value stored for a
 * key, or an empty string when the headers are absent or lack that key.
 */
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp
{
    public class HeaderParser
    {
        private IDictionary<string, string[]> _headers;

        public HeaderParser(IDictionary<string, object> requestContext)
        {
            _headers = requestContext["owin.RequestHeaders"] as
                   IDictionary<string, string[]>;
        }

        public string GetValueFromHeader(string key)
        {
            if (_headers != null && _headers.ContainsKey(key))
            {
                return _headers[key][0];
            }

            return "";
        }
    }
}
