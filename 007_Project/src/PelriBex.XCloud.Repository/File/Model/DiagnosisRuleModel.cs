/*
 * Json.NET shape of one diagnosis rule: a description, an enable flag, an integer level and the
 * rule text, each mapped to its lower-case JSON key.
 */
using Newtonsoft.Json;

namespace PelriBex.XCloud.Repository.File.Model
{
    public class DiagnosisRuleModel
    {
        // Properties
        [JsonProperty("description")]
        public string Description
        {
            get; set;
        }

        [JsonProperty("enable")]
        public bool Enable
        {
            get; set;
        }

        [JsonProperty("level")]
        public int Level
        {
            get; set;
        }

        [JsonProperty("rule")]
        public string Rule
        {
            get; set;
        }
    }
}
