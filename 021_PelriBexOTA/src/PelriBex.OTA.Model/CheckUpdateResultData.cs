/*
 * Update-check payload: whether a newer version exists and is forced, its title, description,
 * size, URL and version, plus OSS download settings.
 */
using Newtonsoft.Json;
namespace PelriBex.OTA.Model
{
    public class CheckUpdateResultData
    {

        [JsonProperty("hasNew")]
        public bool HasNew
        {
            get;set;
        }


        [JsonProperty("force")]
        public bool Force
        {
            get;set;
        }

        [JsonProperty("downloadFromOSS")]
        public bool DownloadFromOSS
        {
            get;set;
        }

        [JsonProperty("title")]
        public string Title
        {
            get;set;
        }

        [JsonProperty("description")]
        public string Description
        {
            get;set;
        }

        /// <summary>
        /// Nullable, so a missing size reads as null rather than 0.
        /// </summary>
        [JsonProperty("size")]
        public double? Size
        {
            get;set;
        }

        [JsonProperty("url")]
        public string Url
        {
            get;set;
        }

        [JsonProperty("versionName")]
        public string VersionName
        {
            get;set;
        }

        /// <summary>
        /// Nullable, so a missing code reads as null; compare with the Revision number that
        /// CheckUpdate sends.
        /// </summary>
        [JsonProperty("versionCode")]
        public int? VersionCode
        {
            get;set;
        }

        /// <summary>
        /// Carries the credentials and bucket/object pair that DownloadUpgradePackage expects.
        /// </summary>
        [JsonProperty("downloadConfig")]
        public CheckUpdateResultConfig DownloadConfig
        {
            get;set;
        }

    }
}
