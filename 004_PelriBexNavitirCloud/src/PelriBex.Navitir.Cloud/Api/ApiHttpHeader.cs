/*
 * Builds the name-value pairs for the token, sign and lang HTTP headers used by the cloud API.
 * Each value is read from CloudConfig at the time of each call.
 */
namespace PelriBex.Navitir.Cloud.Api
{
    using System.Collections.Generic;

    public static class ApiHttpHeader
    {
        public static readonly string HEADER_TOKEN = "token";

        private static readonly string HEADER_SIGN = "sign";

        public static KeyValuePair<string, string> GetApiTokenHeader()
        {
            return new KeyValuePair<string, string>(HEADER_TOKEN, CloudConfig.GetApiToken());
        }

        public static KeyValuePair<string, string> GetApiSignHeader()
        {
            return new KeyValuePair<string, string>(HEADER_SIGN, CloudConfig.DOMAIN_SIGN);
        }

        public static KeyValuePair<string, string> GetLanguageHeader()
        {
            return new KeyValuePair<string, string>("lang", CloudConfig.GetApiLang());
        }
    }
}
