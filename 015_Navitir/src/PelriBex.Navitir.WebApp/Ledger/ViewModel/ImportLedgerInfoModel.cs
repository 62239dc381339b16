using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp.Ledger.ViewModel
{
    /// <summary>
    /// 导入台账预览数据模型
    /// </summary>
    public class ImportLedgerInfoModel
    {
        /// <summary>
        /// 台账ID，保存导入时传回
        /// </summary>
        [JsonProperty("ledgerID")]
        public string ID { get; set; }

        /// <summary>
        /// 台账名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 区域列表
        /// </summary>
        [JsonProperty("locations")]
        public List<ImportLocationModel> LocationList { get; set; }
    }

    /// <summary>
    /// 导入区域数据模型
    /// </summary>
    public class ImportLocationModel
    {
        /// <summary>
        /// 区域名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 设备列表
        /// </summary>
        [JsonProperty("devices")]
        public List<ImportDeviceModel> DeviceList { get; set; }
    }

    /// <summary>
    /// 导入设备数据模型
    /// </summary>
    public class ImportDeviceModel
    {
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
        /// 检测点列表
        /// </summary>
        [JsonProperty("testPoints")]
        public List<ImportTestPointModel> InspectPointList { get; set; }
    }
}
