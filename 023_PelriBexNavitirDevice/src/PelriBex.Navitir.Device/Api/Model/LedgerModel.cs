/*
 * Maps a ledger object from the API's JSON. It nests LocationModel items, and each of those nests
 * its own DeviceModel list.
 */
namespace PelriBex.Navitir.Device.Api.Model
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class LedgerModel
    {
        [JsonProperty("id")]
        public string ID { get; set; }

        [JsonProperty("relationIdList")]
        public string[] RelationIdList { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// The create and update dates stay as raw strings, and nothing here parses or checks their
        /// format.
        /// </summary>
        [JsonProperty("createDate")]
        public string CreateDate { get; set; }

        [JsonProperty("updateDate")]
        public string UpdateDate { get; set; }

        [JsonProperty("locationList")]
        public List<LocationModel> LocationList { get; set; }
    }
}
