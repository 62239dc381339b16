/*
 * Json.NET shape of a point's equipment details: model, type and producer strings, with the C#
 * name Producer mapped to the key equipmentProducer.
 */
using Newtonsoft.Json;

namespace PelriBex.XCloud.Repository.File.Model
{
    public class EquipmentInfoModel
    {
        // Properties
        [JsonProperty("equipmentModel")]
        public string EquipmentModel
        {
            get; set;
        }

        [JsonProperty("equipmentType")]
        public string EquipmentType
        {
            get; set;
        }

        [JsonProperty("equipmentProducer")]
        public string Producer
        {
            get; set;
        }
    }
}
