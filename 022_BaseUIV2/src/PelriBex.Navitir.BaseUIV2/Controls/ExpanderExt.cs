/*
 * An Expander that adds header and content background brushes for its style to bind to. It keys
 * its default style to its own type, so a theme style for ExpanderExt replaces the stock Expander
 * look.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PelriBex.Navitir.BaseUIV2.Controls
{
    public class ExpanderExt : System.Windows.Controls.Expander
    {
        #region 依赖属性

        /// <summary>
        /// 头部背景
        /// </summary>
        public static readonly DependencyProperty HeaderBackColorProperty;

        /// <summary>
        /// 内容背景
        /// </summary>
        public static readonly DependencyProperty ContentBackColorProperty;

        #endregion


        /// <summary>
        /// 静态构造函数
        /// </summary>
        static ExpanderExt()
        {
            // Both brushes default to opaque white and use plain PropertyMetadata, so unlike the
            // other controls here they bind one-way by default and carry no render flag.
            HeaderBackColorProperty = DependencyProperty.Register("HeaderBackColor", typeof(SolidColorBrush), typeof(ExpanderExt), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(255, 255, 255, 255))));

            ContentBackColorProperty = DependencyProperty.Register("ContentBackColor", typeof(SolidColorBrush), typeof(ExpanderExt), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(255, 255, 255, 255))));

            // Without this override the control would keep Expander's default style key and look.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ExpanderExt), new FrameworkPropertyMetadata(typeof(ExpanderExt)));
        }

        #region 依赖属性访问器

        /// <summary>
        /// 头部背景
        /// </summary>
        public SolidColorBrush HeaderBackColor
        {
            get { return (SolidColorBrush)GetValue(HeaderBackColorProperty); }
            set { SetValue(HeaderBackColorProperty, value); }
        }

        /// <summary>
        /// 内容背景
        /// </summary>
        public SolidColorBrush ContentBackColor
        {
            get { return (SolidColorBrush)GetValue(ContentBackColorProperty); }
            set { SetValue(ContentBackColorProperty, value); }
        }

        #endregion 依赖属性访问器
    }

}
