/*
 * Reports the outcome for one point in a template upload: the point's id, bay, equipment, phase,
 * part, template timestamp and data path, plus a numeric code and a message. The listed codes
 * include a success value, so callers should test Code rather than treat every item as a failure.
 */
using Newtonsoft.Json;

namespace PelriBex.Navitir.Cloud.Model
{
    /// <summary>
    /// 上传模板失败
    /// </summary>
    public class UploadTemplateFailedItem
    {
        [JsonProperty("id")]
        public string ID { get; set; }

        [JsonProperty("bay")]
        public string Bay { get; set; }

        [JsonProperty("bayVoltageGrade")]
        public string BayVoltageGrade { get; set; }

        [JsonProperty("equipment")]
        public string Equipment { get; set; }

        [JsonProperty("equipmentNo")]
        public string EquipmentNo { get; set; }

        [JsonProperty("phase")]
        public string Phase { get; set; }

        [JsonProperty("part")]
        public string Part { get; set; }

        [JsonProperty("templateUpdateTicks")]
        public long TemplateUpdateTicks { get; set; }

        [JsonProperty("datPath")]
        public string DatPath { get; set; }

        /// <summary>
        /// 错误码，
        /// 0,成功，
        /// 1,未找到相关测点信息,
        /// 2,当前账号与本地配置参数不符，请检查,
        /// 3,未找到上传点位的模板,
        /// 4,模板数据不存在,
        /// 5,该点检记录不是模板点检记录,
        /// 100,未知错误
        /// </summary>
        [JsonProperty("code")]
        public int Code { get; set; }

        /// <summary>
        /// Text that goes with Code, kept as the server sends it.
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
