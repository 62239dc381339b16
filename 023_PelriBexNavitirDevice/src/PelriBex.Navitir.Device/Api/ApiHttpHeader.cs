/*
 * Builds the key/value pair that carries an API token under the header name "token" for outgoing
 * device requests.
 */
using System.Collections.Generic;

namespace PelriBex.Navitir.Device.Api
{
    public static class ApiHttpHeader {
        public static readonly string HEADER_TOKEN = "token";
        public static KeyValuePair<string, string> GetApiTokenHeader(string token) {
            return new KeyValuePair<string, string>(HEADER_TOKEN, token);
        }
    }
}
