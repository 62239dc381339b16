/*
 * Represents one row of per-device statistics for a bound list. A row holds a sequence number, an
 * ID, location, device and inspect point names, a template status, and counts of data points by
 * result level from emergency defects down to normal. Every property stores its value and raises a
 * change notice under its own name, so a bound row updates as soon as a field is assigned. No
 * property checks or derives anything, and nothing ties the level counts to InspectCount. Any
 * totals therefore have to be kept consistent by whoever fills the row.
 */
using System;

namespace PelriBex.NaviTiR.ViewModel.Overview.Model
{
    using PelriBex.NaviTiR.Base;
    using PelriBex.Navitir.Controller.VO.Main;

    /// <summary>
    /// 设备统计数据模型
    /// </summary>
    public class DeviceStatisticalDataModel : BaseViewModel
    {
        /// <summary>
        /// Index is a display sequence number and is independent of ID.
        /// </summary>
        private int index;
        /// <summary>
        /// 序号
        /// </summary>
        public int Index
        {
            get { return index; }
            set
            {
                index = value;
                OnPropertyChanged("Index");
            }
        }

        /// <summary>
        /// The ID is kept as a string and is never parsed or validated here.
        /// </summary>
        private string id;
        /// <summary>
        /// ID
        /// </summary>
        public string ID
        {
            get { return id; }
             set
            {
                id = value;
                OnPropertyChanged("ID");
            }
        }

        private string locationName;
        /// <summary>
        /// 位置名称
        /// </summary>
        public string LocationName
        {
            get { return locationName; }
            set
            {
                locationName = value;
                OnPropertyChanged("LocationName");
            }
        }

        private string deviceName;
        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName
        {
            get { return deviceName; }
            set
            {
                deviceName = value;
                OnPropertyChanged("DeviceName");
            }
        }

        private string inspectPointName;
        /// <summary>
        /// 模板名称
        /// </summary>
        public string InspectPointName
        {
            get { return inspectPointName; }
            set
            {
                inspectPointName = value;
                OnPropertyChanged("InspectPointName");
            }
        }

        /// <summary>
        /// TemplateStatus is the only type this model takes from the controller VO namespace.
        /// </summary>
        private TemplateStatus templateStatus;
        /// <summary>
        /// 模板状态
        /// </summary>
        public TemplateStatus TemplateStatus
        {
            get { return templateStatus; }
            set
            {
                templateStatus = value;
                OnPropertyChanged("TemplateStatus");
            }
        }

        /// <summary>
        /// The counts start at 0 and accept any int, including negative values.
        /// </summary>
        private int emergencyDefectCount;
        /// <summary>
        /// 紧急缺陷个数
        /// </summary>
        public int EmergencyDefectCount
        {
            get { return emergencyDefectCount; }
            set
            {
                emergencyDefectCount = value;
                OnPropertyChanged("EmergencyDefectCount");
            }
        }

        private int criticalDefectCount;
        /// <summary>
        /// 严重缺陷个数
        /// </summary>
        public int CriticalDefectCount
        {
            get { return criticalDefectCount; }
            set
            {
                criticalDefectCount = value;
                OnPropertyChanged("CriticalDefectCount");
            }
        }

        private int generalDefectCount;
        /// <summary>
        /// 一般缺陷个数
        /// </summary>
        public int GeneralDefectCount
        {
            get { return generalDefectCount; }
            set
            {
                generalDefectCount = value;
                OnPropertyChanged("GeneralDefectCount");
            }
        }

        private int attentionCount;
        /// <summary>
        /// 注意个数
        /// </summary>
        public int AttentionCount
        {
            get { return attentionCount; }
            set
            {
                attentionCount = value;
                OnPropertyChanged("AttentionCount");
            }
        }

        private int normalCount;
        /// <summary>
        /// 正常个数
        /// </summary>
        public int NormalCount
        {
            get { return normalCount; }
            set
            {
                normalCount = value;
                OnPropertyChanged("NormalCount");
            }
        }

        /// <summary>
        /// Set independently of the level counts. For example, a row with 1 emergency, 2 general
        /// and 5 normal shows an InspectCount of 8 only if the filler writes 8.
        /// </summary>
        private int inspectCount;
        /// <summary>
        /// 数据个数
        /// </summary>
        public int InspectCount
        {
            get { return inspectCount; }
            set
            {
                inspectCount = value;
                OnPropertyChanged("InspectCount");
            }
        }
    }
}
