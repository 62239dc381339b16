using PelriBex.Navitir.WebApp.Daily.ViewModel;
using PelriBex.Navitir.WebApp.Ledger.ViewModel;

using Newtonsoft.Json;

using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp.Task.ViewModel
{

    /// <summary>
    /// 子任务关联Target
    /// </summary>
    public class AttachmentTargetModel
    {
        /// <summary>
        ///     名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        ///     描点坐标
        /// </summary>
        [JsonProperty("location")]
        public TargetLocationModel TargetLocation { get; set; }

    }


    /// <summary>
    /// 子任务ID
    /// </summary>
    public class TaskIDInfoModel
    {
        /// <summary>
        ///  台账任务ID
        /// </summary>
        [JsonProperty("taskID")]
        public string ID { get; set; }

        /// <summary>
        ///  位置名称
        /// </summary>
        [JsonProperty("location")]
        public string Location { get; set; }

        /// <summary>
        ///  设备名称
        /// </summary>
        [JsonProperty("device")]
        public string Device { get; set; }
    }

    /// <summary>
    /// 子任务附件信息
    /// </summary>
    public class TaskItemAttachInfoModel
    {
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
        ///目标列表
        /// </summary>
        [JsonProperty("rois")]
        public List<AttachmentTargetModel> TargetLocationList { get; set; }
    }

    /// <summary>
    /// 子任务附件列表
    /// </summary>
    public class TaskItemAttachModels
    {
        /// <summary>
        ///图像列表
        /// </summary>
        [JsonProperty("attachements")]
        public List<TaskItemAttachModel> AttachImageList { get; set; }
    }

    /// <summary>
    /// Task Item Attachement ID Model
    /// </summary>
    public class TaskItemAttachmentIDModel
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
        /// Attachement ID
        /// </summary>
        [JsonProperty("attachementID")]
        public string AttachementID { get; set; }
    }

    /// <summary>
    /// Task Item ID Model
    /// </summary>
    public class TaskItemIDModel
    {
        /// <summary>
        /// Task ID
        /// </summary>
        [JsonProperty("taskID")]
        public string TaskID { get; set; }

        /// <summary>
        ///  Task Item ID
        /// </summary>
        [JsonProperty("taskItemID")]
        public string TaskItemID { get; set; }
    }

    /// <summary>
    /// Task ID Model
    /// </summary>
    public class TaskIDModel
    {
        /// <summary>
        /// Task ID
        /// </summary>
        [JsonProperty("taskID")]
        public string ID { get; set; }
    }

    /// <summary>
    /// Task Info Result
    /// </summary>
    public class LedgerTaskViewInfoModel
    {
        /// <summary>
        /// 台账名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 点数
        /// </summary>

        [JsonProperty("pointCount")]
        public int PointCount { get; set; }
        /// <summary>
        /// 有模型
        /// </summary>
        [JsonProperty("haveModelCount")]
        public int HaveModelCount { get; set; }

        /// <summary>
        /// Normal
        /// </summary>
        [JsonProperty("normal")]
        public int Normal { get; set; }

        /// <summary>
        /// Attention
        /// </summary>
        [JsonProperty("attention")]
        public int Attention { get; set; }

        /// <summary>
        /// General
        /// </summary>
        [JsonProperty("general")]
        public int General { get; set; }

        /// <summary>
        /// Critical
        /// </summary>
        [JsonProperty("critical")]
        public int Critical { get; set; }

        /// <summary>
        /// Emergency
        /// </summary>
        [JsonProperty("emergency")]
        public int Emergency { get; set; }

        /// <summary>
        /// Unknown
        /// </summary>
        [JsonProperty("unknown")]
        public int Unknown { get; set; }

        /// <summary>
        /// Task Item Info List
        /// </summary>
        [JsonProperty("tasks")]
        public List<TaskViewInfoModel> TaskViewInfoList { get; set; }
    }

    /// <summary>
    /// Task Query Date Model
    /// </summary>
    public class QueryTaskDateModel
    {
        /// <summary>
        /// LedgerID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string LedgerID { get; set; }

        /// <summary>
        /// Start Time
        /// </summary>
        [JsonProperty("startDate")]
        public string StartDate { get; set; }

        /// <summary>
        /// End Time
        /// </summary>
        [JsonProperty("endDate")]
        public string EndDate { get; set; }
    }

    /// <summary>
    /// Task Info Result
    /// </summary>
    public class TaskInfoModel
    {
        /// <summary>
        /// Task ID
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// Task Name
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// UserName
        /// </summary>
        [JsonProperty("userName")]
        public string UserName { get; set; }

        /// <summary>
        /// Ledger ID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string LedgerID { get; set; }

        /// <summary>
        /// Create Date
        /// </summary>
        [JsonProperty("createDate")]
        public string CreateDate { get; set; }

        /// <summary>
        /// Task Item Info List
        /// </summary>
        [JsonProperty("taskItems")]
        public List<TaskItemInfoModel> TaskItemInfoList { get; set; }
    }

    /// <summary>
    /// Task Item Info Model
    /// </summary>
    public class TaskItemInfoModel
    {
        /// <summary>
        /// Task Item ID
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// Location
        /// </summary>
        [JsonProperty("location")]
        public string Location { get; set; }

        /// <summary>
        /// Device
        /// </summary>
        [JsonProperty("device")]
        public string Device { get; set; }

        /// <summary>
        /// Device Number
        /// </summary>
        [JsonProperty("deviceNo")]
        public string DeviceNo { get; set; }

        /// <summary>
        /// Part
        /// </summary>
        [JsonProperty("part")]
        public string Part { get; set; }

        /// <summary>
        /// Phase
        /// </summary>
        [JsonProperty("phase")]
        public string Phase { get; set; }


        /// <summary>
        /// Ledger ID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string LedgerID { get; set; }

        /// <summary>
        /// Shoot Date
        /// </summary>
        [JsonProperty("shootDate")]
        public string ShootDate { get; set; }

        /// <summary>
        /// System Defect Type
        /// </summary>
        [JsonProperty("systemDefectType")]
        public int SystemDefectType { get; set; }

        /// <summary>
        /// System Defect Text
        /// </summary>
        [JsonProperty("systemDefectText")]
        public string SystemDefectText { get; set; }

        /// <summary>
        /// User Defect Type
        /// </summary>
        [JsonProperty("userDefectType")]
        public int UserDefectType { get; set; }

        /// <summary>
        /// User Defect Text
        /// </summary>
        [JsonProperty("userDefectText")]
        public string UserDefectText { get; set; }
    }

    /// <summary>
    /// Task Item Attach Model
    /// </summary>
    public class TaskItemAttachModel
    {
        /// <summary>
        ///附件ID
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        ///缩略图数据BASE64编码
        /// </summary>
        [JsonProperty("thumbnail")]
        public string Thumbnail { get; set; }
    }

    /// <summary>
    /// Task Item Info Model
    /// </summary>
    public class TaskItemModel
    {
        /// <summary>
        /// Task Item ID
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// Location
        /// </summary>
        [JsonProperty("location")]
        public string Location { get; set; }

        /// <summary>
        /// Device
        /// </summary>
        [JsonProperty("device")]
        public string Device { get; set; }

        /// <summary>
        /// Device Number
        /// </summary>
        [JsonProperty("deviceNo")]
        public string DeviceNo { get; set; }

        /// <summary>
        /// Part
        /// </summary>
        [JsonProperty("part")]
        public string Part { get; set; }

        /// <summary>
        /// Phase
        /// </summary>
        [JsonProperty("phase")]
        public string Phase { get; set; }

        /// <summary>
        /// 台账ID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string LedgerID { get; set; }


        /// <summary>
        /// 环境（湿度、温度、风速、天气）
        /// </summary>
        [JsonProperty("environment")]
        public EnvironmentModel Environment { get; set; }

        /// <summary>
        /// 测量（发射率、反射率、背景温度、距离）
        /// </summary>
        [JsonProperty("measure")]
        public MeasureModel Measure { get; set; }

        /// <summary>
        /// Shoot Date
        /// </summary>
        [JsonProperty("shootDate")]
        public string ShootDate { get; set; }

        /// <summary>
        /// 巡视项
        /// </summary>
        [JsonProperty("rois")]
        public List<InspectTargetModel> InspectTargetList { get; set; }

        /// <summary>
        /// 对比图片信息
        /// </summary>
        [JsonProperty("image")]
        public TemplateImageModel TemplateImage { get; set; }

        /// <summary>
        /// 异常数据数量
        /// </summary>
        [JsonProperty("exItemCount")]
        public int AttachmentItemCount { get; set; }
    }

    /// <summary>
    /// Ledger Task Info Model
    /// </summary>
    public class TaskViewInfoModel
    {
        /// <summary>
        /// Task ID
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// Task Name
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Create Date
        /// </summary>
        [JsonProperty("createDate")]
        public string CreateDate { get; set; }

        /// <summary>
        /// LedgerID
        /// </summary>
        [JsonProperty("ledgerID")]
        public string LedgerID { get; set; }

        /// <summary>
        /// Task Completed
        /// </summary>
        [JsonProperty("completedPoints")]
        public int CompletedPoints { get; set; }

        /// <summary>
        /// Normal
        /// </summary>
        [JsonProperty("normal")]
        public int Normal { get; set; }

        /// <summary>
        /// Attention
        /// </summary>
        [JsonProperty("attention")]
        public int Attention { get; set; }

        /// <summary>
        /// General
        /// </summary>
        [JsonProperty("general")]
        public int General { get; set; }

        /// <summary>
        /// Critical
        /// </summary>
        [JsonProperty("critical")]
        public int Critical { get; set; }

        /// <summary>
        /// Emergency
        /// </summary>
        [JsonProperty("emergency")]
        public int Emergency { get; set; }

        /// <summary>
        /// Unknown
        /// </summary>
        [JsonProperty("unknown")]
        public int Unknown { get; set; }
    }
}
