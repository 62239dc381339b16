/*
 * Deserialization target for the update-check reply, mapping JSON fields code, msg and data;
 * CheckUpdate copies these into a Result.
 */
using Newtonsoft.Json;
namespace PelriBex.OTA.Model
{
    public class CheckUpdateResult
    {

        [JsonProperty("code")]
        public int Code
        {
            get;set;
        }

        [JsonProperty("msg")]
        public string Message
        {
            get;set;
        }

        [JsonProperty("data")]
        public CheckUpdateResultData Data
        {
            get;set;
        }
    }
}
