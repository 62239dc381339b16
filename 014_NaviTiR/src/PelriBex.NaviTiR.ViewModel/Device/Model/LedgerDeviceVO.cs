/*
 * Bindable row for one ledger inspection point, holding selection state, display number, point,
 * device and location names, template information and timestamps. Most properties raise a change
 * notification on every set, even when the value is unchanged. PointID and TemplateStatus are
 * plain auto-properties, and the lowercase updateTime is a public property, so writes to those
 * three are not announced to bindings.
 */
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Device.Model
{
    public class LedgerDeviceVO:BaseViewModel
    {


        /// <summary>
        /// 是否被选择
        /// </summary>
        private bool isSelect;

        /// <summary>
        /// 序号
        /// </summary>
        private int number;

        /// <summary>
        /// 检查点名称
        /// </summary>
        private string pointName;

        /// <summary>
        /// 设备名称
        /// </summary>
        private string deviceName;

        /// <summary>
        /// 位置名称
        /// </summary>
        private string locationName;

        /// <summary>
        /// 是否有模板
        /// </summary>
        private string hasTemplate;

        /// <summary>
        /// 模板更新时间
        /// </summary>
        private string createTime;

        /// <summary>
        /// 更新时间
        /// </summary>
        public string updateTime { get; set; }

        /// <summary>
        /// Every setter in this class assigns first and notifies second, so listeners always read
        /// the new value; there is no equality check, so setting the same value still notifies.
        /// </summary>
        public bool IsSelect
        {
            get { return isSelect; }
            set
            {
                isSelect = value;
                OnPropertyChanged("IsSelect");
            }
        }

        public int Number
        {
            get { return number; }
            set
            {
                number = value;
                OnPropertyChanged("Number");
            }
        }
        public string PointName
        {
            get { return pointName; }
            set
            {
                pointName = value;
                OnPropertyChanged("PointName");
            }
        }
        public string DeviceName
        {
            get { return deviceName; }
            set
            {
                deviceName = value;
                OnPropertyChanged("DeviceName");
            }
        }

        public string LocationName
        {
            get { return locationName; }
            set
            {
                locationName = value;
                OnPropertyChanged("LocationName");
            }
        }

        /// <summary>
        /// Held as text rather than a flag, so the displayed value is whatever string the caller
        /// supplies.
        /// </summary>
        public string HasTemplate
        {
            get { return hasTemplate; }
            set
            {
                hasTemplate = value;
                OnPropertyChanged("HasTemplate");
            }
        }
        public string CreateTime
        {
            get { return createTime; }
            set
            {
                createTime = value;
                OnPropertyChanged("CreateTime");
            }
        }

        /// <summary>
        /// Wraps the public updateTime property; assigning updateTime directly skips this
        /// notification, so bindings only refresh when UpdateTime is used.
        /// </summary>
        public string UpdateTime
        {
            get { return updateTime; }
            set
            {
                updateTime = value;
                OnPropertyChanged("UpdateTime");
            }
        }

        /// <summary>
        /// Not bound through change notification; values set here after the row is shown will not
        /// refresh the view by themselves.
        /// </summary>
        public string PointID { get; set; }

        public PelriBex.Navitir.Controller.VO.Main.TemplateStatus TemplateStatus { get; set; }


    }

}
