/*
 * A Button subclass that carries background, hover, disabled-state and image settings as
 * dependency properties. The static constructor points the default style key at this type, so the
 * button's appearance comes from the style defined for OnlyImageButton. No code in the class reads
 * these properties itself.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;

namespace PelriBex.Navitir.BaseUIV2.Controls
{

    public class OnlyImageButton : Button
    {
        #region  自定义属性

        /// <summary>
        /// Defaults to a transparent brush. That default object is created once at registration and
        /// shared by every button that does not set its own value.
        /// </summary>
        public SolidColorBrush BackColor
        {
            get
            {
                return (SolidColorBrush)GetValue(BackColorProperty);
            }
            set
            {
                SetValue(BackColorProperty, value);
            }
        }

        public static readonly DependencyProperty BackColorProperty = DependencyProperty.Register("BackColor",
            typeof(SolidColorBrush), typeof(OnlyImageButton), new PropertyMetadata(new SolidColorBrush(Colors.Transparent)));

        /// <summary>
        /// Unlike ImageSource, the color properties use plain PropertyMetadata, so a binding to
        /// them is one-way unless the binding sets its Mode.
        /// </summary>
        public SolidColorBrush MouseOverBackColor
        {
            get
            {
                return (SolidColorBrush)GetValue(MouseOverBackColorProperty);
            }
            set
            {
                SetValue(MouseOverBackColorProperty, value);
            }
        }

        /// <summary>
        /// The default is a fixed opaque RGB brush, built once at registration and shared by all
        /// instances.
        /// </summary>
        public static readonly DependencyProperty MouseOverBackColorProperty = DependencyProperty.Register("MouseOverBackColor",
            typeof(SolidColorBrush), typeof(OnlyImageButton), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(25, 28, 31))));

        /// <summary>
        /// 不可用状态下背景色
        /// </summary>
        public SolidColorBrush UnEnableBackColor
        {
            get
            {
                return (SolidColorBrush)GetValue(UnEnableBackColorProperty);
            }
            set
            {
                SetValue(UnEnableBackColorProperty, value);
            }
        }

        /// <summary>
        /// 不可用状态下背景色
        /// </summary>
        public static readonly DependencyProperty UnEnableBackColorProperty = DependencyProperty.Register("UnEnableBackColor",
            typeof(SolidColorBrush), typeof(OnlyImageButton), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(119, 119, 119))));

        /// <summary>
        /// 图片
        /// </summary>
        public ImageSource ImageSource
        {
            // This is the only property here registered with AffectsRender and with two-way
            // binding by default.
            get
            {
                return (ImageSource)GetValue(ImageSourceProperty);
            }
            set
            {
                SetValue(ImageSourceProperty, value);
            }
        }

        /// <summary>
        /// 图片
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource",
           typeof(ImageSource), typeof(OnlyImageButton), new FrameworkPropertyMetadata(null,
           FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 图片高度
        /// </summary>
        public int ImageHeight
        {
            // ImageHeight and ImageWidth default to 16 each. No validation callback is registered,
            // so any int is stored as given.
            get
            {
                return (int)GetValue(ImageHeightProperty);
            }
            set
            {
                SetValue(ImageHeightProperty, value);
            }
        }

        /// <summary>
        /// 图片高度
        /// </summary>
        public static readonly DependencyProperty ImageHeightProperty = DependencyProperty.Register("ImageHeight",
           typeof(int), typeof(OnlyImageButton), new PropertyMetadata(16));

        /// <summary>
        /// 图片宽度
        /// </summary>
        public int ImageWidth
        {
            get
            {
                return (int)GetValue(ImageWidthProperty);
            }
            set
            {
                SetValue(ImageWidthProperty, value);
            }
        }

        /// <summary>
        /// 图片宽度
        /// </summary>
        public static readonly DependencyProperty ImageWidthProperty = DependencyProperty.Register("ImageWidth",
            typeof(int), typeof(OnlyImageButton), new PropertyMetadata(16));
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        static OnlyImageButton()
        {
            // Without this override the button would keep Button's default style and ignore the
            // style keyed by this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OnlyImageButton), new FrameworkPropertyMetadata(typeof(OnlyImageButton)));
        }
    }
}
