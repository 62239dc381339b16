/*
 * JSON shape of a point's template reference: its ID and last update date as text.
 */
using Newtonsoft.Json;

namespace PelriBex.Navitir.Device.Api.Model
{
    public class TemplateModel
    {
        [JsonProperty("id")]
        public string ID { get; set; }
        
        [JsonProperty("updateDate")]
        public string UpdateDate { get; set; }

    }
}
