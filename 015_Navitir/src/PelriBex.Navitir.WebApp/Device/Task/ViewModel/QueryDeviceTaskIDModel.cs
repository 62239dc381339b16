using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Device.Task.ViewModel
{
    /// <summary>
    /// 获取某一台账下方案任务列表信息(包括方案任务登记情况)
    /// </summary>
    public class DeviceTaskIDModel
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
    }

    /// <summary>
    /// 获取某一台账下方案任务列表信息(包括方案任务登记情况)
    /// </summary>
    public class DeviceTaskItemIDModel
    {
        /// <summary>
        /// 设备序列号
        /// </summary>
        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// 任务方案ID
        /// </summary>
        [JsonProperty("taskID")]
        public string TaskID { get; set; }
        /// <summary>
        /// 任务条目ID
        /// </summary>
        [JsonProperty("taskItemID")]
        public string TaskItemID { get; set; }
    }

    /// <summary>
    /// 获取某一台账下方案任务列表信息(包括方案任务登记情况)
    /// </summary>
    public class DeviceTaskItemAttachmentIDModel
    {
        /// <summary>
        /// 设备序列号
        /// </summary>
        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// 任务方案ID
        /// </summary>
        [JsonProperty("taskID")]
        public string TaskID { get; set; }
        /// <summary>
        /// 任务条目ID
        /// </summary>
        [JsonProperty("taskItemID")]
        public string TaskItemID { get; set; }

        /// <summary>
        /// 任务条目附件ID
        /// </summary>
        [JsonProperty("attachementID")]
        public string AttachementID { get; set; }
    }
}
