/*
 * Full view of one ledger: ID under "ledgerID", name, the two point counts, and its locations.
 * Each location holds devices and each device holds points, so one object serializes the whole
 * ledger tree. Counts at every level are stored values, not summed from children.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 台账信息，是站点的台账的全部信息
    /// </summary>
    public class LedgerModel
    {
        public LedgerModel()
        {
            // Starts empty so a ledger with no locations serializes "locations" as an empty array,
            // not null.
            LocationList = new List<LocationModel>();
        }

        /// <summary>
        /// 台账的ID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string ID { get; set; }

        /// <summary>
        /// 台账的名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 检测点的数量
        /// </summary>
        [JsonProperty("pointCount")]
        public int InspectPointCount { get; set; }

        /// <summary>
        /// 有模板的检测点数量
        /// </summary>
        [JsonProperty("haveModelCount")]
        public int TemplateInspectPointCount { get; set; }

        /// <summary>
        /// 设备组
        /// </summary>
        [JsonProperty("locations")]
        public List<LocationModel> LocationList { get; set; }
    }
}
