/*
 * A ComboBox that carries extra display text, an image and an image size as dependency properties,
 * for its control template to bind to. It adds no behavior of its own beyond selecting its own
 * default style, so the combo box logic is the base class's. Each added property bind two-way by
 * default, so a plain binding writes back to the source without naming a Mode. Each is also marked
 * AffectsRender, so a change causes a redraw. When not set, the icon is null and its width and
 * height are 16 device-independent units.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PelriBex.Navitir.BaseUIV2.Controls
{
    /// <summary>
    /// 图标下拉框
    /// </summary>
    public class ComboBoxExt : ComboBox
    {

        #region Dependency

        /// <summary>
        /// 显示文本的依赖属性
        /// </summary>
        public static readonly DependencyProperty TextContentProperty =
            DependencyProperty.Register(
                "TextContent",
                typeof(string),
                typeof(ComboBoxExt),
                new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 图标依赖属性
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register(
                "Icon",
                typeof(ImageSource),
                typeof(ComboBoxExt),
                new FrameworkPropertyMetadata((ImageSource)null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 图标的宽度
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.Register(
                "IconWidth",
                typeof(double),
                typeof(ComboBoxExt),
                new FrameworkPropertyMetadata(16d, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 图标的高度
        /// </summary>
        public static readonly DependencyProperty IconHeightProperty =
            DependencyProperty.Register(
                "IconHeight",
                typeof(double),
                typeof(ComboBoxExt),
                new FrameworkPropertyMetadata(16d, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        #endregion

        /// <summary>
        /// 显示文本内容
        /// </summary>
        public string TextContent
        {
            get { return (string)this.GetValue(TextContentProperty); }
            set { this.SetValue(TextContentProperty, value); }
        }

        /// <summary>
        /// 显示图片
        /// </summary>
        public ImageSource Icon
        {
            // Null by default, so a template that binds this must cope with having no image.
            get { return (ImageSource)this.GetValue(IconProperty); }
            set { this.SetValue(IconProperty, value); }
        }

        /// <summary>
        /// 图标的宽度
        /// </summary>
        public double IconWidth
        {
            // Stored as a double with a default of 16, matching IconHeight, so an unset icon
            // renders as a 16 by 16 square.
            get { return (double)this.GetValue(IconWidthProperty); }
            set { this.SetValue(IconWidthProperty, value); }
        }

        /// <summary>
        /// 图标的高度
        /// </summary>
        public double IconHeight
        {
            get { return (double)this.GetValue(IconHeightProperty); }
            set { this.SetValue(IconHeightProperty, value); }
        }

        static ComboBoxExt()
        {
            // Makes the theme style keyed by ComboBoxExt apply instead of the ComboBox style.
            // Without it the added properties would have no template to show them.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboBoxExt), new FrameworkPropertyMetadata(typeof(ComboBoxExt)));
        }
    }
}
