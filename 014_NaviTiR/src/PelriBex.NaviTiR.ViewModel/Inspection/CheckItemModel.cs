/*
 * Wraps any row object with a check flag for list views. Setting IsChecked raises a change
 * notification so bound checkboxes update. Item is fixed at construction, and casting it back is
 * left to the consumer.
 */
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Inspection
{
    /// <summary>
    /// 可勾选的列表行（任务、日常巡检台账）
    /// </summary>
    public class CheckItemModel : BaseViewModel
    {
        private bool isChecked;

        public CheckItemModel(object item)
        {
            this.Item = item;
        }

        /// <summary>
        /// 行数据
        /// </summary>
        public object Item { get; private set; }

        /// <summary>
        /// 是否勾选
        /// </summary>
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
    }
}
