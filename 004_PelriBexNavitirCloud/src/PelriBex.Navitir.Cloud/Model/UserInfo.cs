/*
 * Details of the logged-in user as returned by the cloud, including the session token, its expiry
 * and the user's admin flags. The expiry is a long whose digits follow yyyyMMddHHmmss, not a count
 * of seconds like the expiry in ApiToken.
 */
using Newtonsoft.Json;

namespace PelriBex.Navitir.Cloud.Model
{
    /// <summary>
    /// EntityUser信息，异步请求返回
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// The id is a long, so a numeric JSON id beyond the int range still binds.
        /// </summary>
        [JsonProperty("id")]
        public long ID { get; set; }

        /// <summary>
        /// NullValueHandling.Ignore skips a JSON null here and leaves GroupId at 0; without it,
        /// Newtonsoft.Json would throw when converting null to a long.
        /// </summary>
        [JsonProperty("groupId", NullValueHandling = NullValueHandling.Ignore)]
        public long GroupId { get; set; }

        /// <summary>
        /// 用户id
        /// </summary>
        [JsonProperty("userCode")]
        public string UserCode { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        [JsonProperty("name")]
        public string UserName { get; set; }

        /// <summary>
        /// 租户
        /// </summary>
        [JsonProperty("domain")]
        public string DomainName { get; set; }

        /// <summary>
        /// 客户端类型
        /// </summary>
        [JsonProperty("client")]
        public string Client { get; set; }

        /// <summary>
        /// tokenId
        /// </summary>
        [JsonProperty("token")]
        public string Token { get; set; }

        /// <summary>
        /// token到期时间，yyyyMMddHHmmss
        /// </summary>
        [JsonProperty("expireDate")]
        public long ExpireDate { get; set; }


        /// <summary>
        /// 超级管理员
        /// </summary>
        [JsonProperty("superAdmin")]
        public bool IsSuperAdmin { get; set; }

        /// <summary>
        /// 分组管理员
        /// </summary>
        [JsonProperty("groupAdmin")]
        public bool IsGroupAdmin { get; set; }
    }
}
