/*
 * Json.NET shape of one detection target: an ID and name, an emissivity, enable and deletion
 * flags, a rectangle given by X, Y, Width and Height, and its diagnosis rules. Each property maps
 * to the lower-case JSON key in its attribute, and the C# name DefectRuleList maps to the key
 * rules.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PelriBex.XCloud.Repository.File.Model
{
    public class DetectionTargetModel
    {
        // Properties
        [JsonProperty("id")]
        public string Id
        {
            get; set;
        }

        [JsonProperty("emissivity")]
        public float Emissivity
        {
            get; set;
        }

        [JsonProperty("isDeleted")]
        public bool IsDeleted { get; set; }

        [JsonProperty("independentEnable")]
        public bool IndependentEnable
        {
            get; set;
        }

        [JsonProperty("name")]
        public string Name
        {
            get; set;
        }

        /// <summary>
        /// Stays null when the JSON has no rules key.
        /// </summary>
        [JsonProperty("rules")]
        public List<DiagnosisRuleModel> DefectRuleList
        {
            get; set;
        }

        [JsonProperty("x")]
        public float X
        {
            get; set;
        }

        [JsonProperty("y")]
        public float Y
        {
            get; set;
        }

        [JsonProperty("height")]
        public float Height
        {
            get; set;
        }

        [JsonProperty("width")]
        public float Width
        {
            get; set;
        }
    }
}
