/*
 * Login request body; JsonProperty maps the camelCase JSON names appKey and appSecret onto these
 * properties.
 */
using Newtonsoft.Json;
using System.Web;

namespace PelriBex.Navitir.WebApi.Authentication.Model
{
    public class LoginRequestModel
    {
        [JsonProperty("appKey")]
        public string AppKey { get; set; }

        [JsonProperty("appSecret")]
        public string AppSecret { get; set; }
    }
}
