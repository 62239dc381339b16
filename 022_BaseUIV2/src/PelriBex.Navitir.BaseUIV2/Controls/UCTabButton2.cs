/*
 * Draws a tab-like button whose visuals come wholly from a template in the default style keyed to
 * UCTabButton2. It runs a bound command when the left mouse button is pressed on it. The template
 * binds to dependency properties for an icon with its size and margin, two titles that each have a
 * text, font, size, text brush and background brush, an overall background brush and a corner
 * radius. Unset values give a 32 by 32 icon, a margin of 5, a title size of 16 and a corner radius
 * of 6, while texts, fonts and brushes stay null. The click path is attached in OnApplyTemplate
 * and ends in ExecuteTailIcon, which reads Command, CommandParameter and CommandTarget.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace PelriBex.Navitir.BaseUIV2.Controls
{
    public class UCTabButton2 : Control
    {
        /// <summary>
        /// 图标（Icon）
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(ImageSource), typeof(UCTabButton2), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 图标高度（IconHeight）
        /// </summary>
        public static readonly DependencyProperty IconHeightProperty = DependencyProperty.Register("IconHeight", typeof(double), typeof(UCTabButton2), new FrameworkPropertyMetadata(32.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 图标宽度（IconWidth）
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register("IconWidth", typeof(double), typeof(UCTabButton2), new FrameworkPropertyMetadata(32.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 图标外边距（IconMargin）
        /// </summary>
        public static readonly DependencyProperty IconMarginProperty = DependencyProperty.Register("IconMargin", typeof(Thickness), typeof(UCTabButton2), new FrameworkPropertyMetadata(new Thickness(5), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 标题1内容（Title1Text）
        /// </summary>
        public static readonly DependencyProperty Title1TextProperty = DependencyProperty.Register("Title1Text", typeof(string), typeof(UCTabButton2), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 标题1字体（Title1Font）
        /// </summary>
        public static readonly DependencyProperty Title1FontProperty = DependencyProperty.Register("Title1Font", typeof(FontFamily), typeof(UCTabButton2), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 标题1字体大小（Title1FontSize）
        /// </summary>
        public static readonly DependencyProperty Title1FontSizeProperty = DependencyProperty.Register("Title1FontSize", typeof(double), typeof(UCTabButton2), new FrameworkPropertyMetadata(16.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 标题1字体颜色（Title1Color）
        /// </summary>
        public static readonly DependencyProperty Title1ColorProperty = DependencyProperty.Register("Title1Color", typeof(SolidColorBrush), typeof(UCTabButton2), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 标题1背景颜色（Title1BackColor）
        /// </summary>
        public static readonly DependencyProperty Title1BackColorProperty = DependencyProperty.Register("Title1BackColor", typeof(SolidColorBrush), typeof(UCTabButton2), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));


        /// <summary>
        /// 标题2内容（Title2Text）
        /// </summary>
        public static readonly DependencyProperty Title2TextProperty = DependencyProperty.Register("Title2Text", typeof(string), typeof(UCTabButton2), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 标题2字体（Title2Font）
        /// </summary>
        public static readonly DependencyProperty Title2FontProperty = DependencyProperty.Register("Title2Font", typeof(FontFamily), typeof(UCTabButton2), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 标题2字体大小（Title2FontSize）
        /// </summary>
        public static readonly DependencyProperty Title2FontSizeProperty = DependencyProperty.Register("Title2FontSize", typeof(double), typeof(UCTabButton2), new FrameworkPropertyMetadata(16.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 标题2字体颜色（Title2Color）
        /// </summary>
        public static readonly DependencyProperty Title2ColorProperty = DependencyProperty.Register("Title2Color", typeof(SolidColorBrush), typeof(UCTabButton2), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 标题2背景颜色（Title2BackColor）
        /// </summary>
        public static readonly DependencyProperty Title2BackColorProperty = DependencyProperty.Register("Title2BackColor", typeof(SolidColorBrush), typeof(UCTabButton2), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 背景颜色（BackColor）
        /// </summary>
        public static readonly DependencyProperty BackColorProperty = DependencyProperty.Register("BackColor", typeof(SolidColorBrush), typeof(UCTabButton2), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Every appearance property, this one included, is registered with AffectsRender and
        /// BindsTwoWayByDefault. A change redraws the control, and a XAML binding to one of them is
        /// two-way unless a mode is given, so binding to a read-only source property needs
        /// Mode=OneWay. The default object must match the registered type exactly, which is why
        /// numeric defaults are written 32.0 and 16.0 rather than 32 and 16.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusSizeProperty = DependencyProperty.Register("CornerRadiusSize", typeof(CornerRadius), typeof(UCTabButton2), new FrameworkPropertyMetadata(new CornerRadius(6), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        #region 让控件支持命令

        /// <summary>
        /// The command run by a mouse press. It is registered with plain UIPropertyMetadata, so
        /// unlike the appearance properties its bindings default to one-way.
        /// </summary>
        public ICommand Command
        {
            // The wrappers only forward to GetValue and SetValue. XAML and bindings set values
            // through the property system directly, so any logic placed in a wrapper would be
            // skipped for them.
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        //注册命令依赖属性
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(UCTabButton2),
                 new UIPropertyMetadata(null));

        //命令参数CommandParameter

        //注册命令参数的属性

        public static readonly DependencyProperty CommandParameterProperty =

        DependencyProperty.Register("CommandParameter", typeof(object), typeof(UCTabButton2),

                 new UIPropertyMetadata(null));

        /// <summary>
        /// Passed unchanged to both CanExecute and Execute; null is allowed and reaches the command
        /// as null.
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        //CommandTarget

        //注册命令指向的对象

        public static readonly DependencyProperty CommandTargetProperty =

        DependencyProperty.Register("CommandTarget", typeof(IInputElement),

        typeof(UCTabButton2), new UIPropertyMetadata(null));

        /// <summary>
        /// Matters only when Command is a RoutedCommand, where it is the element at which routing
        /// starts; a plain ICommand never sees it.
        /// </summary>
        public IInputElement CommandTarget
        {

            get { return (IInputElement)GetValue(CommandTargetProperty); }

            set { SetValue(CommandTargetProperty, value); }

        }
        #endregion

        static UCTabButton2()
        {
            // Without this override the control would pick up the plain Control style, and it
            // would lack the template that binds the properties below.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(UCTabButton2),
              new FrameworkPropertyMetadata(typeof(UCTabButton2)));
        }

        /// <summary>
        /// 图标（Icon）
        /// </summary>
        public ImageSource Icon
        {
            // Typed as the abstract ImageSource, so a bitmap or a drawing image can both be
            // assigned; null leaves the icon slot empty.
            set { this.SetValue(IconProperty, value); }
            get { return (ImageSource)this.GetValue(IconProperty); }
        }

        /// <summary>
        /// 图标高度（IconHeight）
        /// </summary>
        public double IconHeight
        {
            // Holds 32.0 until a value comes from a local set, a style or a binding. Setting it
            // triggers a redraw through AffectsRender.
            set { this.SetValue(IconHeightProperty, value); }
            get { return (double)this.GetValue(IconHeightProperty); }
        }

        /// <summary>
        /// 图标宽度（IconWidth）
        /// </summary>
        public double IconWidth
        {
            // Same default and same redraw behavior as IconHeight; the two are independent, so a
            // non-square icon needs both set.
            set { this.SetValue(IconWidthProperty, value); }
            get { return (double)this.GetValue(IconWidthProperty); }
        }

        /// <summary>
        /// 图标外边距（IconMargin）
        /// </summary>
        public Thickness IconMargin
        {
            // The default Thickness(5) puts 5 on all four sides; a single-number Thickness in XAML
            // does the same.
            set { this.SetValue(IconMarginProperty, value); }
            get { return (Thickness)this.GetValue(IconMarginProperty); }
        }

        /// <summary>
        /// 标题1内容（Title1Text）
        /// </summary>
        public string Title1Text
        {
            // Null by default, so an unbound first title shows no text.
            set { this.SetValue(Title1TextProperty, value); }
            get { return (string)this.GetValue(Title1TextProperty); }
        }

        /// <summary>
        /// 标题1字体（Title1Font）
        /// </summary>
        public FontFamily Title1Font
        {
            // Null by default; what an unset font falls back to is up to the template.
            set { this.SetValue(Title1FontProperty, value); }
            get { return (FontFamily)this.GetValue(Title1FontProperty); }
        }

        /// <summary>
        /// 标题1字体大小（Title1FontSize）
        /// </summary>
        public double Title1FontSize
        {
            // Defaults to 16.0, the same as the second title, so both lines match in size until
            // one is set.
            set { this.SetValue(Title1FontSizeProperty, value); }
            get { return (double)this.GetValue(Title1FontSizeProperty); }
        }

        /// <summary>
        /// 标题1字体颜色（Title1Color）
        /// </summary>
        public SolidColorBrush Title1Color
        {
            // Typed SolidColorBrush rather than Brush, so gradient or image brushes cannot be
            // assigned here; only solid colors fit.
            set { this.SetValue(Title1ColorProperty, value); }
            get { return (SolidColorBrush)this.GetValue(Title1ColorProperty); }
        }

        /// <summary>
        /// 标题1背景颜色（Title1BackColor）
        /// </summary>
        public SolidColorBrush Title1BackColor
        {
            set { this.SetValue(Title1BackColorProperty, value); }
            // Same SolidColorBrush restriction as the text brush; a null value leaves the area
            // behind the first title unpainted by this property.
            get { return (SolidColorBrush)this.GetValue(Title1BackColorProperty); }
        }


        /// <summary>
        /// 标题2内容（Title2Text）
        /// </summary>
        public string Title2Text
        {
            // Null by default, like the first title; the two texts are set and bound separately.
            set { this.SetValue(Title2TextProperty, value); }
            get { return (string)this.GetValue(Title2TextProperty); }
        }

        /// <summary>
        /// 标题2字体（Title2Font）
        /// </summary>
        public FontFamily Title2Font
        {
            // The second title's font is independent of the first, so sharing a font means setting
            // both.
            set { this.SetValue(Title2FontProperty, value); }
            get { return (FontFamily)this.GetValue(Title2FontProperty); }
        }

        /// <summary>
        /// 标题2字体大小（Title2FontSize）
        /// </summary>
        public double Title2FontSize
        {
            // Also 16.0 by default; changing it does not affect Title1FontSize.
            set { this.SetValue(Title2FontSizeProperty, value); }
            get { return (double)this.GetValue(Title2FontSizeProperty); }
        }

        /// <summary>
        /// 标题2字体颜色（Title2Color）
        /// </summary>
        public SolidColorBrush Title2Color
        {
            // Solid color only, as with the first title's brushes.
            set { this.SetValue(Title2ColorProperty, value); }
            get { return (SolidColorBrush)this.GetValue(Title2ColorProperty); }
        }

        /// <summary>
        /// 标题2背景颜色（Title2BackColor）
        /// </summary>
        public SolidColorBrush Title2BackColor
        {
            // Background behind the second title only; the whole control uses BackColor.
            set { this.SetValue(Title2BackColorProperty, value); }
            get { return (SolidColorBrush)this.GetValue(Title2BackColorProperty); }
        }

        /// <summary>
        /// 背景颜色（BackColor）
        /// </summary>
        public SolidColorBrush BackColor
        {
            // A separate property from the inherited Control.Background. A template binding this
            // one ignores a value set through Background.
            set { this.SetValue(BackColorProperty, value); }
            get { return (SolidColorBrush)this.GetValue(BackColorProperty); }
        }

        /// <summary>
        /// The default of 6 rounds every corner equally; a CornerRadius with four values rounds
        /// each corner separately.
        /// </summary>
        public CornerRadius CornerRadiusSize
        {
            set { this.SetValue(CornerRadiusSizeProperty, value); }
            get { return (CornerRadius)this.GetValue(CornerRadiusSizeProperty); }
        }

        /// <summary>
        /// 加载后
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Subscribing here, not in the constructor, means clicks reach the command only after
            // a template has been applied.
            this.MouseLeftButtonDown += UCTabButton_MouseLeftButtonDown;
        }

        /// <summary>
        /// 鼠标按下时执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void UCTabButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The command runs on press, not on release as a Button's Click would.
            this.ExecuteTailIcon();
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        private void ExecuteTailIcon()
        {
            // All three values are read once, so both branches below work from the same snapshot.
            ICommand command = Command;

            object commandParameter = CommandParameter;

            IInputElement commandTarget = CommandTarget;

            RoutedCommand routedCommand = command as RoutedCommand;
            // A RoutedCommand is checked and run against CommandTarget first, so routing starts at
            // that element.
            if (routedCommand != null && routedCommand.CanExecute(commandParameter, commandTarget))
            {
                routedCommand.Execute(commandParameter, commandTarget);
                // Returning here keeps a RoutedCommand from also running through the generic
                // ICommand branch below.
                return;
            }
            // A RoutedCommand that failed above gets a second try here through
            // ICommand.CanExecute, which routes from the element with keyboard focus. A null
            // Command does nothing.
            if (command != null && command.CanExecute(commandParameter))
            {
                command.Execute(commandParameter);
            }
        }
    }
}
