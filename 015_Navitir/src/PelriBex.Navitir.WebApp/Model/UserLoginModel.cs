namespace PelriBex.Navitir.WebApp.Model
{
    using Newtonsoft.Json;

    /// <summary>
    /// Name is serialized under the "userCode" key, the same key ResponseUserLoginModel reads, not
    /// "name".
    /// </summary>
    public class UserLoginModel
    {
        /// <summary>
        /// This user's username.
        /// </summary>
        [JsonProperty("userCode")]
        public string Name { get; set; }

        /// <summary>
        /// This user's password.
        /// </summary>
        [JsonProperty("password")]
        public string Password { get; set; }
    }
}
