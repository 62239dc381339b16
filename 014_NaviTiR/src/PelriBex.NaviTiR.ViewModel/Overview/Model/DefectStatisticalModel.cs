/*
 * Holds one set of inspection-point tallies, one per defect level: emergency, critical, general,
 * attention and normal. Each setter stores the value and then raises OnPropertyChanged from
 * BaseViewModel, passing the property's name as a literal string. A bound view therefore refreshes
 * on every assignment, even when the new value equals the old one.
 */
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Overview.Model
{
    /// <summary>
    /// 缺陷统计数据实体
    /// </summary>
    public class DefectStatisticalModel:BaseViewModel
    {
        /// <summary>
        /// 紧急缺陷点数量
        /// </summary>
        private int emergencyDefectCount;
        /// <summary>
        /// 紧急缺陷点数量
        /// </summary>
        public int EmergencyDefectCount
        {
            get { return emergencyDefectCount; }
            set
            {
                emergencyDefectCount = value;
                // The string passed must match the property name exactly; a rename that misses
                // this literal leaves bindings showing the old count.
                this.OnPropertyChanged("EmergencyDefectCount");
            }
        }

        /// <summary>
        /// 严重缺陷点数量
        /// </summary>
        private int criticalDefectCount;
        /// <summary>
        /// 严重缺陷点数量
        /// </summary>
        public int CriticalDefectCount
        {
            get { return criticalDefectCount; }
            set
            {
                criticalDefectCount = value;
                this.OnPropertyChanged("CriticalDefectCount");
            }
        }

        /// <summary>
        /// 一般缺陷点数量
        /// </summary>
        private int generalDefectCount;
        /// <summary>
        /// 一般缺陷点数量
        /// </summary>
        public int GeneralDefectCount
        {
            get { return generalDefectCount; }
            set
            {
                generalDefectCount = value;
                this.OnPropertyChanged("GeneralDefectCount");
            }
        }

        /// <summary>
        /// 注意缺陷点数量
        /// </summary>
        private int attentionCount;
        /// <summary>
        /// 注意缺陷点数量
        /// </summary>
        public int AttentionCount
        {
            get { return attentionCount; }
            set
            {
                attentionCount = value;
                // The five counts are independent: nothing here totals them or checks them against
                // each other, and any int, including a negative one, is stored as given.
                this.OnPropertyChanged("AttentionCount");
            }
        }

        /// <summary>
        /// 正常点数量
        /// </summary>
        private int normalCount;
        /// <summary>
        /// 正常点数量
        /// </summary>
        public int NormalCount
        {
            get { return normalCount; }
            set
            {
                normalCount = value;
                this.OnPropertyChanged("NormalCount");
            }
        }
    }
}
