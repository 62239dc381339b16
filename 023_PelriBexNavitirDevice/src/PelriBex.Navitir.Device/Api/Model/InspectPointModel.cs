/*
 * JSON shape of one inspection point sent to a device, with its related IDs, dates kept as strings
 * and an optional template reference; LedgerConverter.ToLedgerModel fills it.
 */
using Newtonsoft.Json;
using System;

namespace PelriBex.Navitir.Device.Api.Model
{
    public class InspectPointModel
    {
        [JsonProperty("id")]
        public string ID { get; set; }

        [JsonProperty("relationIdList")]
        public String[] RelationIdList { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
        
        [JsonProperty("createDate")]
        public string CreateDate { get; set; }
        
        [JsonProperty("updateDate")]
        public string UpdateDate { get; set; }
        
        [JsonProperty("template")]
        public Api.Model.TemplateModel Template { get; set; }
    }
}
