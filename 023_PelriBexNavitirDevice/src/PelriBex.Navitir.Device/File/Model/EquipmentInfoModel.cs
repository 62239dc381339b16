/*
 * Equipment details stored inside a test point. The attributes pin the JSON keys; for example,
 * Producer is written under "equipmentProducer".
 */
using Newtonsoft.Json;

namespace PelriBex.Navitir.Device.File.Model
{
    /// <summary>
    /// 设备信息Model
    /// </summary>
    public class EquipmentInfoModel
    {
        [JsonProperty(PropertyName = "equipmentModel")]
        public string EquipmentModel { get; set; }

        [JsonProperty(PropertyName = "equipmentType")]
        public string EquipmentType { get; set; }

        [JsonProperty(PropertyName = "equipmentProducer")]
        public string Producer { get; set; }
    }
}
