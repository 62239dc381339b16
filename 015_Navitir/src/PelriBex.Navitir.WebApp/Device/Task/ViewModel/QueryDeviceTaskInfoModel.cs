using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Device.Task.ViewModel
{
    /// <summary>
    /// 获取某一台账下方案任务列表信息(包括方案任务登记情况)
    /// </summary>
    public class QueryDeviceTaskInfoModel
    {
        
        /// <summary>
        /// 设备序列号
        /// </summary>
        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// 任务ID
        /// </summary>
        [JsonProperty("taskID")]
        public string ID { get; set; }

        /// <summary>
        /// 地点名称
        /// </summary>
        [JsonProperty("location")]
        public string Location { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        [JsonProperty("device")]
        public string Device { get; set; }
    }
}
