/*
 * Temporary OSS credentials and object location delivered inside the update-check data.
 */
using Newtonsoft.Json;

namespace PelriBex.OTA.Model
{
    public class CheckUpdateResultConfig
    {

        /// <summary>
        /// The endpoint, key id, key secret and this token are passed together to the OssClient
        /// constructor in DownloadUpgradePackage.
        /// </summary>
        [JsonProperty("securityToken")]
        public string SecurityToken
        {
            get;set;
        }

        [JsonProperty("accessKeySecret")]
        public string AccessKeySecret
        {
            get;set;
        }

        [JsonProperty("accessKeyId")]
        public string AccessKeyId
        {
            get;set;
        }


        /// <summary>
        /// Kept as a raw string; the download code shown never reads it.
        /// </summary>
        [JsonProperty("expiration")]
        public string Expiration
        {
            get;set;
        }

        [JsonProperty("bucket")]
        public string Bucket
        {
            get;set;
        }

        /// <summary>
        /// Object key within Bucket, mapped from the JSON field named object.
        /// </summary>
        [JsonProperty("object")]
        public string Obj
        {
            get;set;
        }

        [JsonProperty("endpoint")]
        public string Endpoint
        {
            get;set;
        }

    }
}
