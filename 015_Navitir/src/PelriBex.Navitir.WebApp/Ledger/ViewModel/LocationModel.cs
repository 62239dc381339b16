/*
 * Middle level of the ledger tree, between LedgerModel's "locations" and each DeviceInfoModel's
 * "testPoints". It holds the group name, its own stored point counts, and its devices under
 * "devices".
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 台账下设备组的信息，
    /// 设备组是指设备名字相同的统称为一个设备组，
    /// 即把同一个设备的不同编号的设备视为一个设备组，比如有编号1、编号2、编号3的主变发生器，把他们视为一个设备组
    /// </summary>
    public class LocationModel
    {
        public LocationModel()
        {
            // An empty list instead of null lets callers add devices to a fresh instance without a
            // null check.
            DeviceList = new List<DeviceInfoModel>();
        }

        /// <summary>
        /// 设备组名称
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
        /// 该设备组下设备点的信息 目前是要求设备名字相同的为一个设备组
        /// </summary>
        [JsonProperty("devices")]
        public List<DeviceInfoModel> DeviceList { get; set; }
    }
}
