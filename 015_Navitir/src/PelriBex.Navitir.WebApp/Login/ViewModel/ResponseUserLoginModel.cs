/*
 * Response body for the logged-in user query, serialized by Newtonsoft.Json under the camelCase
 * names in each JsonProperty attribute; Domain and ExpireDate may be null.
 */
using Newtonsoft.Json;
namespace PelriBex.Navitir.WebApp.Login.ViewModel
{
    /// <summary>
    /// App用户实体类
    /// </summary>
    public class ResponseUserLoginModel
    {
        [JsonProperty("userCode")]
        public string UserCode { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("domain")]
        public string Domain { get; set; }

        [JsonProperty("expireDate")]
        public string ExpireDate { get; set; }

        [JsonProperty("superAdmin")]
        public bool SuperAdmin { get; set; }
    }
}
