/*
 * Receives one ledger's inspection summary from the cloud: the site's location fields, the count
 * of its records in each of six status buckets, and a nested list of per-point summaries with the
 * same buckets. Newtonsoft.Json binds each property by the key in its attribute, so a C# property
 * can be renamed freely but changing a key breaks binding.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace PelriBex.Navitir.Cloud.Model.Daily
{
    /// <summary>
    /// 查看台账点检记录响应数据
    /// </summary>
    public class LedgerDailyViewModel
    {
        [JsonProperty("siteId")]
        public string SiteId { get; set; }

        [JsonProperty("province")]
        public string Province { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("unit")]
        public string Unit { get; set; }

        [JsonProperty("site")]
        public string Site { get; set; }

        [JsonProperty("voltageGrade")]
        public string SiteVoltageGrade { get; set; }

        /// <summary>
        /// No constructor sets this list, so it stays null when the response has no points key.
        /// </summary>
        [JsonProperty("points")]
        public List<PointDailyViewModel> PointDailyViewModelList { get; set; }

        [JsonProperty("unknown")]
        public int Unknown { get; set; }

        [JsonProperty("normal")]
        public int Normal { get; set; }

        [JsonProperty("attention")]
        public int Attention { get; set; }

        [JsonProperty("general")]
        public int General { get; set; }

        [JsonProperty("critical")]
        public int Critical { get; set; }

        [JsonProperty("emergency")]
        public int Emergency { get; set; }

        /// <summary>
        /// Unlike the string dates in the other models, this one is parsed into a DateTime, so a
        /// value that cannot be parsed makes deserialization fail.
        /// </summary>
        [JsonProperty("createDate")]
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// 测点数量
        /// </summary>
        [JsonProperty("pointCount")]
        public int InspectPointCount { get; set; }


        /// <summary>
        /// 已有模板的测点数量
        /// </summary>
        [JsonProperty("haveModelCount")]
        public int TemplateInspectPointCount { get; set; }
    }
}
