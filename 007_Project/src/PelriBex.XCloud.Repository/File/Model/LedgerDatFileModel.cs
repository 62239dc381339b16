/*
 * Json.NET shape of a ledger dat file: location fields, create and update dates held as strings,
 * the list of test points and the related IDs. Several C# names differ from their JSON keys, so
 * updateDate fills ModifyDate and voltageGrade fills SiteVoltageLevel.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PelriBex.XCloud.Repository.File.Model
{
    public class LedgerDatFileModel
    {
        public LedgerDatFileModel()
        {
            // A new model gets a fresh 32-character hex ID without hyphens, and deserializing JSON
            // that has an id key overwrites it.
            Id = System.Guid.NewGuid().ToString("N");
        }
        // Properties
        [JsonProperty("city")]
        public string City
        {
            get; set;
        }

        [JsonProperty("createDate")]
        public string CreateDate
        {
            get; set;
        }

        [JsonProperty("id")]
        public string Id
        {
            get; set;
        }

        [JsonProperty("updateDate")]
        public string ModifyDate
        {
            get; set;
        }

        [JsonProperty("testPoints")]
        public List<TestPointModel> PointList
        {
            get; set;
        }

        [JsonProperty("province")]
        public string Province
        {
            get; set;
        }

        [JsonProperty("site")]
        public string Site
        {
            get; set;
        }

        [JsonProperty("voltageGrade")]
        public string SiteVoltageLevel
        {
            get; set;
        }

        [JsonProperty("unit")]
        public string Unit
        {
            get; set;
        }

        [JsonProperty("relationIds")]
        public List<string> RelationIDList { get; set; }
    }
}
