/*
 * Top-level ledger record read from and written to JSON. It holds location fields, its test points
 * and related IDs. Dates stay as raw strings and are never parsed here.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PelriBex.Navitir.Device.File.Model
{
    /// <summary>
    /// 台账文件Model
    /// </summary>
    public class LedgerDatFileModel
    {
        [JsonProperty(PropertyName = "city")]
        public string City { get; set; }

        [JsonProperty(PropertyName = "createDate")]
        public string CreateDate { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// ModifyDate is stored under the JSON key "updateDate", so the key and the property name
        /// differ.
        /// </summary>
        [JsonProperty(PropertyName = "updateDate")]
        public string ModifyDate { get; set; }

        /// <summary>
        /// 检测点Model列表
        /// </summary>
        [JsonProperty(PropertyName = "testPoints")]
        public List<TestPointModel> PointList { get; set; }

        [JsonProperty(PropertyName = "province")]
        public string Province { get; set; }

        [JsonProperty(PropertyName = "site")]
        public string Site { get; set; }

        /// <summary>
        /// The JSON key "voltageGrade" fills SiteVoltageLevel.
        /// </summary>
        [JsonProperty(PropertyName = "voltageGrade")]
        public string SiteVoltageLevel { get; set; }

        [JsonProperty(PropertyName = "unit")]
        public string Unit { get; set; }

        /// <summary>
        /// 关联Id列表
        /// </summary>
        [JsonProperty(PropertyName = "relationIds")]
        public List<string> RelationIDList { get; set; }

        /// <summary>
        /// 台账Model
        /// </summary>
        public LedgerDatFileModel()
        {
            // The "N" format gives 32 hex digits with no hyphens. Newtonsoft runs this constructor
            // first and then overwrites Id if the JSON has an "id" key, so a new ID stays only
            // when the JSON lacks one.
            Id = Guid.NewGuid().ToString("N");
        }
    }
}
