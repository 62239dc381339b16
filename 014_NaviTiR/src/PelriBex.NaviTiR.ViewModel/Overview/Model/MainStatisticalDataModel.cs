/*
 * Holds totals for the whole overview: inspection data records, measuring points, points that have
 * a template, and counts by result level. Each property raises a change notice under its own name
 * when assigned and does no arithmetic. The totals are only as consistent as the values assigned
 * to them.
 */
namespace PelriBex.NaviTiR.ViewModel.Overview.Model
{
    using PelriBex.NaviTiR.Base;

    /// <summary>
    /// 总体数据统计模型
    /// </summary>
    public class MainStatisticalDataModel : BaseViewModel
    {
        /// <summary>
        /// The field inspectCount backs InspectDataCount. The notice uses the property name, which
        /// is the name bindings listen for.
        /// </summary>
        private int inspectCount;
        /// <summary>
        /// 总数据个数
        /// </summary>
        public int InspectDataCount
        {
            get { return inspectCount; }
            set
            {
                inspectCount = value;
                OnPropertyChanged("InspectDataCount");
            }
        }

        /// <summary>
        /// The field deviceCount backs InspectPointCount, so trace it by the property name rather
        /// than the field name.
        /// </summary>
        private int deviceCount;
        /// <summary>
        /// 总测温点个数
        /// </summary>
        public int InspectPointCount
        {
            get { return deviceCount; }
            set
            {
                deviceCount = value;
                OnPropertyChanged("InspectPointCount");
            }
        }

        /// <summary>
        /// Independent of InspectPointCount. Nothing keeps it at or below that total.
        /// </summary>
        private int haveTemplateCount;
        /// <summary>
        /// 关联模板个数
        /// </summary>
        public int HaveTemplateCount
        {
            get { return haveTemplateCount; }
            set
            {
                haveTemplateCount = value;
                OnPropertyChanged("HaveTemplateCount");
            }
        }

        /// <summary>
        /// The level counts below are not summed or compared with InspectDataCount anywhere in this
        /// class.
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
    }
}
