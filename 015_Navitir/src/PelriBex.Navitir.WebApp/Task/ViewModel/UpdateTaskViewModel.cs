using PelriBex.Navitir.WebApp.Daily.ViewModel;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp.Task.ViewModel
{

    /// <summary>
    /// 图像数据
    /// </summary>
    public class AttachImageModel
    {
        /// <summary>
        ///可见光图像数据BASE64编码
        /// </summary>
        [JsonProperty("dcImage")]
        public string DcImageData { get; set; }

        /// <summary>
        ///红外Bmp格式图像数据BASE64编码
        /// </summary>
        [JsonProperty("irImage")]
        public string IrImageData { get; set; }

        /// <summary>
        ///图像宽度
        /// </summary>
        [JsonProperty("width")]
        public int Width { get; set; }

        /// <summary>
        ///图像高度
        /// </summary>
        [JsonProperty("height")]
        public int Height { get; set; }

        /// <summary>
        ///拍摄时间
        /// </summary>
        [JsonProperty("shootDate")]
        public string ShootDate { get; set; }

        /// <summary>
        /// 视图模式
        /// </summary>
        [JsonProperty("viewModel")]
        public int ViewModel { get; set; }

        /// <summary>
        ///描点坐标
        /// </summary>
        [JsonProperty("location")]
        public TargetLocationModel TargetLocation { get; set; }
    }

    /// <summary>
    /// Update Task Item Info Model
    /// </summary>
    public class UpdateTaskItemInfoModel
    {
        /// <summary>
        /// Task ID
        /// </summary>
        [JsonProperty("taskID")]
        public string TaskID { get; set; }

        /// <summary>
        /// Task Item ID
        /// </summary>
        [JsonProperty("taskItemID")]
        public string TaskItemID { get; set; }

        /// <summary>
        /// Weather Type
        /// </summary>
        [JsonProperty("weather")]
        public string Weather { get; set; }

        /// <summary>
        /// Wind Speed
        /// </summary>
        [JsonProperty("windSpeed")]
        public float WindSpeed { get; set; }

        /// <summary>
        /// Temperature
        /// </summary>
        [JsonProperty("temperature")]
        public float Temperature { get; set; }

        /// <summary>
        /// Humidity
        /// </summary>
        [JsonProperty("humidity")]
        public float Humidity { get; set; }

        /// <summary>
        /// Distance
        /// </summary>
        [JsonProperty("distance")]
        public float Distance { get; set; }

        /// <summary>
        /// 目标列表
        /// </summary>
        [JsonProperty("rois")]
        public List<TargetInfoModel> TargetInfoList { get; set; }
    }
}
