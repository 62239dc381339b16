/*
 * Maps one device object from the API's JSON onto properties, binding each camel-case key through
 * Newtonsoft.Json.
 */
namespace PelriBex.Navitir.Device.Api.Model
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class DeviceModel
    {
        [JsonProperty("id")]
        public string ID { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("locationId")]
        public string LocationId { get; set; }

        /// <summary>
        /// Filled from the inspectionPointList array. It stays null when that key is missing from
        /// the JSON.
        /// </summary>
        [JsonProperty("inspectionPointList")]
        public List<InspectPointModel> LnspectionPointList { get; set; }
    }
}
