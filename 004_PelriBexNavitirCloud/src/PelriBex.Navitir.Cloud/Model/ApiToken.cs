/*
 * Carries an access token string and its integer validity, which Newtonsoft.Json fills from the
 * JSON keys token and expireDate.
 */
using Newtonsoft.Json;

namespace PelriBex.Navitir.Cloud.Model
{
    /// <summary>
    /// token
    /// </summary>
    public class ApiToken
    {
        [JsonProperty("token")]
        public string Token { get; set; }

        /// <summary>
        /// 有效期，单位秒
        /// </summary>
        [JsonProperty("expireDate")]
        public int ExpireDate { get; set; }
    }
}
