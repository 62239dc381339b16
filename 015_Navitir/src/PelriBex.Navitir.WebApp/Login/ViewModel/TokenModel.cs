/*
 * Holds a token string, mapped to the JSON key "token".
 */
namespace PelriBex.Navitir.WebApp.Login.ViewModel
{
    using Newtonsoft.Json;

    public class TokenModel
    {
        [JsonProperty("token")]
        public string Token { get; set; }
    }
}
