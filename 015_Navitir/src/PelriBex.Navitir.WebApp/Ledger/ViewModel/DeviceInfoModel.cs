/*
 * View model for one device, carrying its name, device number, two point counts and its inspection
 * points, which serialize under "testPoints". The counts are plain settable numbers, not computed
 * from the list, so whoever fills the model must keep them in step with the points it adds.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 设备信息
    /// </summary>
    public class DeviceInfoModel
    {
        public DeviceInfoModel()
        {
            // An instance built in code, or read from JSON without "testPoints", has an empty list
            // here rather than null.
            InspectPointList = new List<InspectPointInfoModel>();
        }

        /// <summary>
        /// 设备名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 设备编号
        /// </summary>
        [JsonProperty("deviceNo")]
        public string DeviceNo { get; set; }

        /// <summary>
        /// 检测点的数量
        /// </summary>
        [JsonProperty("pointCount")]
        public int InspectPointCount { get; set; }

        /// <summary>
        /// 有模板的检测点的数量
        /// </summary>
        [JsonProperty("haveModelCount")]
        public int TemplateInspectPointCount { get; set; }

        /// <summary>
        /// 检测点信息
        /// </summary>
        [JsonProperty("testPoints")]
        public List<InspectPointInfoModel> InspectPointList { get; set; }
    }
}
