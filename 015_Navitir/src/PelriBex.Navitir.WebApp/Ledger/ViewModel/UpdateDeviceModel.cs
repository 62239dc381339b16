using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 更新测点的模型
    /// </summary>
    public class UpdateDeviceModel
    {
        /// <summary>
        /// 台账ID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string LedgerID { get; set; }

        /// <summary>
        /// 位置名称
        /// </summary>
        [JsonProperty("locationID")]
        public string LocationID { get; set; }

        /// <summary>
        /// 设备名称（旧名称）
        /// </summary>
        [JsonProperty("deviceID")]
        public string DeviceID { get; set; }

        /// <summary>
        /// 设备名称（新名称）
        /// </summary>
        [JsonProperty("device")]
        public string Device { get; set; }

        /// <summary>
        /// 设备编号
        /// </summary>
        [JsonProperty("deviceNo")]
        public string DeviceNo { get; set; }

        /// <summary>
        /// 测点信息
        /// </summary>
        [JsonProperty("testPoints")]
        public List<TestPointModel> InspectPointInfoList { get; set; }
    }
}
