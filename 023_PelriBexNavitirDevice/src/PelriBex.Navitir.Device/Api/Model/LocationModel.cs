/*
 * Maps one location from the JSON, with its devices deserialized as DeviceModel items from the
 * deviceList array.
 */
namespace PelriBex.Navitir.Device.Api.Model
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class LocationModel
    {
        [JsonProperty("id")]
        public string ID { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("deviceList")]
        public List<DeviceModel> DeviceList { get; set; }
    }
}
