/*
 * Describes one chart legend entry: an identifier, a title, the background and text brushes used
 * to draw it, and a deleted flag. Title, both brushes and IsDeleted raise OnPropertyChanged when
 * set. ID is a plain auto-property, so changing it after binding does not refresh the view.
 */
using System.Windows.Media;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Overview.Model
{
    /// <summary>
    /// 图例项实体
    /// </summary>
    public class LegendItemModel : BaseViewModel
    {
        /// <summary>
        /// 图例项ID
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 图例项标题
        /// </summary>
        private string title;
        /// <summary>
        /// 图例项标题
        /// </summary>
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// 图例项背景色
        /// </summary>
        private SolidColorBrush backgroudColor;
        /// <summary>
        /// 图例项背景色
        /// </summary>
        public SolidColorBrush BackgroudColor
        {
            get { return backgroudColor; }
            set
            {
                // The property names keep their spelling, Backgroud and Forgroud, and the
                // notification strings match it; bindings must use the same spelling.
                backgroudColor = value;
                OnPropertyChanged("BackgroudColor");
            }
        }

        /// <summary>
        /// 图例项标题文本颜色
        /// </summary>
        private SolidColorBrush forgroudColor;
        /// <summary>
        /// 图例项标题文本颜色
        /// </summary>
        public SolidColorBrush ForgroudColor
        {
            get { return forgroudColor; }
            set
            {
                forgroudColor = value;
                OnPropertyChanged("ForgroudColor");
            }
        }

        /// <summary>
        /// 图例项是否被删除
        /// </summary>
        private bool isDeleted;
        /// <summary>
        /// 图例项是否被删除
        /// </summary>
        public bool IsDeleted
        {
            get { return isDeleted; }
            set
            {
                // This is only a flag: setting it to true removes nothing, so whatever holds the
                // collection decides what a deleted entry means.
                isDeleted = value;
                OnPropertyChanged("IsDeleted");
            }
        }
    }
}
