/*
 * A WPF TextBox that shrinks to a narrow 42.5-unit strip with a transparent background when it is
 * empty and loses focus, and grows back when its tail icon is clicked or text arrives.
 * OnApplyTemplate finds the named template parts, hooks the mouse, key, load and text handlers,
 * and saves the original Background and MinWidth so the collapsed look can be undone later.
 * OnRenderSizeChanged keeps the widest width ever rendered in iWidth, and the expand paths reuse
 * it as the target Width. The tail icon switches between the icon present at template time and a
 * close image, depending on whether Text is empty. Clicking the tail icon, or pressing Enter while
 * IsEnterKeyDown is true, raises TailIconClick and then runs Command through ExecuteTailIcon.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PelriBex.Navitir.BaseUIV2.Controls
{
    /// <summary>
    /// 自动收缩搜索文本框
    /// </summary>
    public class AutoShrinkSearchTextBox : TextBox
    {
        //文本框圆角大小
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius",
            typeof(CornerRadius),
            typeof(AutoShrinkSearchTextBox),
            new PropertyMetadata(new CornerRadius(0)));

        /// <summary>
        /// 搜索标识图标
        /// </summary>
        public static readonly DependencyProperty HeaderIconProperty =
            DependencyProperty.Register("HeaderIcon",
            typeof(ImageSource),
            typeof(AutoShrinkSearchTextBox),
            new FrameworkPropertyMetadata(
                       default(ImageSource),
                       FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 搜索标识图标 显示隐藏属性
        /// </summary>
        public static readonly DependencyProperty HeaderIconVisibileProperty =
            DependencyProperty.Register("HeaderIconVisibile",
            typeof(Visibility),
            typeof(AutoShrinkSearchTextBox),
            new FrameworkPropertyMetadata(
                       Visibility.Collapsed,
                       FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 清除搜索文字的图标
        /// </summary>
        public static readonly DependencyProperty TailIconProperty =
            DependencyProperty.Register("TailIcon",
            typeof(ImageSource),
            typeof(AutoShrinkSearchTextBox),
            new FrameworkPropertyMetadata(
                       default(ImageSource),
                       FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 清除搜索文字的图标显示隐藏属性
        /// </summary>
        public static readonly DependencyProperty TailIconVisibileProperty =
            DependencyProperty.Register("TailIconVisibile",
            typeof(Visibility),
            typeof(AutoShrinkSearchTextBox),
            new FrameworkPropertyMetadata(
                       Visibility.Collapsed,
                       FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 文本框的内边距
        /// </summary>
        public static readonly DependencyProperty PaddingProperty =
            DependencyProperty.Register("Padding",
                typeof(Thickness),
                typeof(AutoShrinkSearchTextBox),
                new FrameworkPropertyMetadata(
                       new Thickness(5,0,5,0),
                       FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 文本框的图标高度
        /// </summary>
        public static readonly DependencyProperty IconHeightProperty =
            DependencyProperty.Register("IconHeight",
                typeof(double),
                typeof(AutoShrinkSearchTextBox),
                new FrameworkPropertyMetadata(
                         24.0,
                         FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// 文本框的图标宽度
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.Register("IconWidth",
                typeof(double),
                typeof(AutoShrinkSearchTextBox),
                new FrameworkPropertyMetadata(
                         24.0,
                         FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// 文本框中的垂直对齐方式
        /// </summary>
        public static readonly DependencyProperty TextVerticalAlignmentProperty =
            DependencyProperty.Register("TextVerticalAlignment",
                typeof(VerticalAlignment),
                typeof(AutoShrinkSearchTextBox),
                new FrameworkPropertyMetadata(
                         VerticalAlignment.Center,
                         FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 水印文字
        /// </summary>
        public static readonly DependencyProperty HitTextProperty =
            DependencyProperty.Register("HitText",
            typeof(string),
            typeof(AutoShrinkSearchTextBox),
            new FrameworkPropertyMetadata(
                    string.Empty,
                    FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 提示文字的颜色
        /// </summary>
        public static readonly DependencyProperty HitTextColorProperty =
            DependencyProperty.Register("HitTextColor",
            typeof(SolidColorBrush),
            typeof(AutoShrinkSearchTextBox),
            new FrameworkPropertyMetadata(
                           null,
                           FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 提示文字的大小
        /// </summary>
        public static readonly DependencyProperty HitTextFontSizeProperty =
            DependencyProperty.Register("HitTextFontSize",
            typeof(double),
            typeof(AutoShrinkSearchTextBox),
            new FrameworkPropertyMetadata(
                           18.0,
                           FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 获取焦点后边框的颜色
        /// </summary>
        public static readonly DependencyProperty FocusBorderColorProperty =
            DependencyProperty.Register("FocusBorderColor",
            typeof(SolidColorBrush),
            typeof(AutoShrinkSearchTextBox),
            new FrameworkPropertyMetadata(
                         null,
                         FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 头部图标的margin属性
        /// </summary>
        public static readonly DependencyProperty HeaderMarginProperty =
            DependencyProperty.Register("HeaderMargin",
                typeof(Thickness),
                typeof(AutoShrinkSearchTextBox),
                new FrameworkPropertyMetadata(
                       new Thickness(10, 0, 5, 0),
                       FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 尾部图标的margin属性
        /// </summary>
        public static readonly DependencyProperty TailMarginProperty =
            DependencyProperty.Register("TailMargin",
                typeof(Thickness),
                typeof(AutoShrinkSearchTextBox),
                new FrameworkPropertyMetadata(
                       new Thickness(5, 0, 10, 0),
                       FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 是否响应回车键：CTextBoxBase_KeyDown only acts on Return while this is true. It defaults to
        /// false, so by default Enter neither raises TailIconClick nor runs Command.
        /// </summary>
        public static readonly DependencyProperty IsEnterKeyDownProperty =
            DependencyProperty.Register("IsEnterKeyDown",
                typeof(bool),
                typeof(AutoShrinkSearchTextBox),
                new FrameworkPropertyMetadata(
                       false,
                       FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 被触发的命令
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command",
            typeof(ICommand),
            typeof(AutoShrinkSearchTextBox),
            new UIPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// 被触发的命令参数
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter",
            typeof(object),
            typeof(AutoShrinkSearchTextBox),
            new UIPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// 被触发的命令所处于的组件
        /// </summary>
        public static readonly DependencyProperty CommandTargetProperty =
            DependencyProperty.Register("CommandTarget",
            typeof(IInputElement),
            typeof(AutoShrinkSearchTextBox),
            new UIPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Template parts are looked up by name in OnApplyTemplate. The focus, text and mouse
        /// handlers below read them directly, so they rely on OnApplyTemplate having run and found
        /// these parts first.
        /// </summary>
        private Image imgHeader;
        private Image imgTail;
        private ScrollViewer pART_ContentHost;
        private TextBlock watermark;
        /// <summary>
        /// TailIconSearch holds the TailIcon value captured at template time and is put back
        /// whenever Text becomes empty. TailIconClose is the image shown while Text is non-empty.
        /// </summary>
        private ImageSource TailIconSearch;
        private ImageSource TailIconClose;
        /// <summary>
        /// The widest ActualWidth rendered so far. It only grows: if the box renders at 300 and
        /// then collapses to 42.5, it stays 300, so the next expand restores 300.
        /// </summary>
        private double iWidth;

        /// <summary>
        /// Collapsed width, used both as Width and as MinWidth when the box shrinks, and as the
        /// lower bound checked before restoring iWidth.
        /// </summary>
        double minWidth = 42.5;
        /// <summary>
        /// MinWidth as it was before OnApplyTemplate replaced it with minWidth.
        /// ImgTail_PreviewMouseLeftButtonDown restores it on expand.
        /// </summary>
        double setMinWidth;
        /// <summary>
        /// Background as it was before OnApplyTemplate made it transparent. It is restored only
        /// when the tail icon expands the box.
        /// </summary>
        Brush backgroudColor;

        /// <summary>
        /// 构造函数
        /// </summary>
        public AutoShrinkSearchTextBox()
        {
        }


        /// <summary>
        /// The default style key makes WPF apply the style keyed by this type. That style's
        /// template must supply the imgHeader, imgTail, PART_ContentHost and watermark parts that
        /// OnApplyTemplate looks up.
        /// </summary>
        static AutoShrinkSearchTextBox()
        {
            //设置默认的主题控件
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(AutoShrinkSearchTextBox), new FrameworkPropertyMetadata(
                typeof(AutoShrinkSearchTextBox)));
        }

        #region 依赖属性

        /// <summary>
        /// 文本框圆角大小
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// 搜索标识图标
        /// </summary>
        public ImageSource HeaderIcon
        {
            get { return (ImageSource)GetValue(HeaderIconProperty); }
            set { SetValue(HeaderIconProperty, value); }
        }

        /// <summary>
        /// 搜索标识图标 显示隐藏属性
        /// </summary>
        public Visibility HeaderIconVisibile
        {
            get { return (Visibility)GetValue(HeaderIconVisibileProperty); }
            set { SetValue(HeaderIconVisibileProperty, value); }
        }

        /// <summary>
        /// 清除搜索文字的图标
        /// </summary>
        public ImageSource TailIcon
        {
            get { return (ImageSource)GetValue(TailIconProperty); }
            set { SetValue(TailIconProperty, value); }
        }

        /// <summary>
        /// 清除搜索文字的图标显示隐藏属性
        /// </summary>
        public Visibility TailIconVisibile
        {
            get { return (Visibility)GetValue(TailIconVisibileProperty); }
            set { SetValue(TailIconVisibileProperty, value); }
        }

        /// <summary>
        /// 文本框的内边距
        /// </summary>
        public Thickness Padding
        {
            get
            {
                return (Thickness)GetValue(PaddingProperty);
            }
            set
            {
                SetValue(PaddingProperty, value);
            }
        }
        /// <summary>
        /// 文本框的图标高度
        /// </summary>
        public double IconHeight
        {
            get
            {
                return (double)GetValue(IconHeightProperty);
            }
            set
            {
                SetValue(IconHeightProperty, value);
            }
        }
        /// <summary>
        /// 文本框的图标宽度
        /// </summary>
        public double IconWidth
        {
            get
            {
                return (double)GetValue(IconWidthProperty);
            }
            set
            {
                SetValue(IconWidthProperty, value);
            }
        }
        /// <summary>
        /// 文本框中文本的垂直对齐方式
        /// </summary>
        public VerticalAlignment TextVerticalAlignment
        {
            get
            {
                return (VerticalAlignment)GetValue(TextVerticalAlignmentProperty);
            }
            set
            {
                SetValue(TextVerticalAlignmentProperty, value);
            }
        }
        /// <summary>
        /// 水印文字
        /// </summary>
        public string HitText
        {
            get
            {
                return (string)GetValue(HitTextProperty);
            }
            set
            {
                SetValue(HitTextProperty, value);
            }
        }

        /// <summary>
        /// 提示文字的颜色
        /// </summary>
        public SolidColorBrush HitTextColor
        {
            get { return (SolidColorBrush)GetValue(HitTextColorProperty); }
            set { SetValue(HitTextColorProperty, value); }
        }

        /// <summary>
        /// 提示文字的字体大小
        /// </summary>
        public double HitTextFontSize
        {
            get { return (double)GetValue(HitTextFontSizeProperty); }
            set { SetValue(HitTextFontSizeProperty, value); }
        }

        /// <summary>
        /// 点击后边框的颜色
        /// </summary>
        public SolidColorBrush FocusBorderColor
        {
            get { return (SolidColorBrush)GetValue(FocusBorderColorProperty); }
            set { SetValue(FocusBorderColorProperty, value); }
        }

        /// <summary>
        /// 头部图标的margin属性
        /// </summary>
        public Thickness HeaderMargin
        {
            get { return (Thickness)GetValue(HeaderMarginProperty); }
            set { SetValue(HeaderMarginProperty, value); }
        }

        /// <summary>
        /// 尾部图标的margin属性
        /// </summary>
        public Thickness TailMargin
        {
            get { return (Thickness)GetValue(TailMarginProperty); }
            set { SetValue(TailMarginProperty, value); }
        }

        /// <summary>
        /// 是否响应回车键操作
        /// </summary>
        public bool IsEnterKeyDown
        {
            get { return (bool)GetValue(IsEnterKeyDownProperty); }
            set { SetValue(IsEnterKeyDownProperty, value); }
        }

        /// <summary>
        /// 尾部图标触发的命令
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { this.SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// 尾部图标触发的命令参数
        /// </summary>
        public object CommandParameter
        {
            get { return (object)GetValue(CommandParameterProperty); }
            set { this.SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// 尾部图标触发的命令所处组件
        /// </summary>
        public IInputElement CommandTarget
        {
            get { return (IInputElement)GetValue(CommandTargetProperty); }
            set { this.SetValue(CommandTargetProperty, value); }
        }
        #endregion

        #region 事件

        /// <summary>
        /// 头部图标点击事件
        /// </summary>
        public event EventHandler HeaderIconClick;

        /// <summary>
        /// 尾部图标点击事件（可以当成Command的替换）
        /// </summary>
        public event EventHandler TailIconClick;
        #endregion

        /// <summary>
        /// 当 模板 应用于此对象所针对的对象时 调用
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base call runs first so that GetTemplateChild can see the applied template's
            // named parts.
            base.OnApplyTemplate();

            // The as casts yield null when a part is absent or has a different element type.
            this.imgHeader = this.GetTemplateChild("imgHeader") as Image;
            this.imgTail = this.GetTemplateChild("imgTail") as Image;
            this.pART_ContentHost = this.GetTemplateChild("PART_ContentHost") as ScrollViewer;
            watermark = this.GetTemplateChild("watermark") as TextBlock;

            // Handlers are attached here rather than in the constructor because the images exist
            // only after the template is applied.
            this.imgHeader.PreviewMouseLeftButtonDown += ImgHeader_PreviewMouseLeftButtonDown;
            this.imgTail.PreviewMouseLeftButtonDown += ImgTail_PreviewMouseLeftButtonDown;
            this.KeyDown += CTextBoxBase_KeyDown;
            this.Loaded += CTextBox_Loaded;

            // TailIcon is captured before TextChanged is hooked, so it still holds the icon
            // supplied by the style or the caller rather than the close image.
            TailIconSearch = TailIcon;
            // The close image is created on each template application from a relative URI.
            // AutoShrinkSearchTextBox_TextChanged assigns it to TailIcon whenever Text is
            // non-empty.
            TailIconClose= new BitmapImage(new Uri(@"../../Image/IconMenuClose.png", UriKind.Relative));
            // Hooked after TailIconSearch and TailIconClose are set, because the handler assigns
            // one of them to TailIcon.
            TextChanged += AutoShrinkSearchTextBox_TextChanged;

            // The original Background and MinWidth are stored before being overwritten. MinWidth
            // is lowered to 42.5 so a later Width of 42.5 actually takes effect: with an original
            // MinWidth of 120, layout would still give the box 120.
            backgroudColor=this.Background;
            Background = new SolidColorBrush(Colors.Transparent);
            setMinWidth = this.MinWidth;
            MinWidth = minWidth;
        }

        /// <summary>
        /// 记录文本框展开时的最大宽度
        /// </summary>
        /// <param name="sizeInfo"></param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // The base call comes first so the override only adds width tracking on top of normal
            // size handling.
            base.OnRenderSizeChanged(sizeInfo);
            // A high-water mark: the value is replaced only when the new width is at least as
            // large. Shrinking to the collapsed width therefore never lowers the width that later
            // expansion restores.
            if (iWidth <= ActualWidth)
            {
                iWidth = ActualWidth;
            }
        }

        /// <summary>
        /// 当元素失去键盘焦点时 调用
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            // The box collapses only when nothing was typed. A box that still holds text keeps its
            // width and look when focus leaves.
            if (string.IsNullOrEmpty(Text))
            {
                //隐藏展开部分
                pART_ContentHost.Visibility = Visibility.Collapsed;
                //文本框缩小显示
                watermark.Visibility = Visibility.Collapsed;
                // Width and MinWidth are both set to 42.5. If only Width changed, a larger
                // MinWidth restored by an earlier expand would keep the box wide.
                Width = minWidth;
                MinWidth = minWidth;
                Background = new SolidColorBrush(Colors.Transparent);
            }
        }

        /// <summary>
        /// 文本框改变时，背景如果有文字，则将图标替换为减法，点击减法后删除文字，
        /// 否则将图标替换为加法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AutoShrinkSearchTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This also runs when the tail click clears Text. That path resets TailIcon to the
            // search icon and shows the watermark again before TailIconClick fires.
            if (string.IsNullOrEmpty(Text))
            {
                watermark.Visibility = Visibility.Visible;
                this.TailIcon = TailIconSearch;
            }
            else
            {
                // Any non-empty Text, including a programmatic assignment, sets Width back to the
                // widest width seen. For example, after collapsing from 300 to 42.5, assigning
                // text sets Width to 300.
                Width = iWidth;
                watermark.Visibility = Visibility.Collapsed;
                this.TailIcon = TailIconClose;
            }
        }

        /// <summary>
        /// 控件加载完成后设置插入符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            // The caret is placed after any preset text, so typing appends to it rather than
            // inserting at the start.
            this.SelectionStart = this.Text.Length;
        }

        /// <summary>
        /// 缩放图标按键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImgHeader_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // While the control is disabled the click is ignored and HeaderIconClick is not
            // raised.
            if (IsEnabled)
            {
                HeaderIconClick?.Invoke(sender, e);
            }
        }

        /// <summary>
        /// 回车键按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CTextBoxBase_KeyDown(object sender, KeyEventArgs e)
        {
            // The Enter path does not clear Text, unlike the tail click. The current text is
            // therefore still present when TailIconClick and Command run. The event is raised
            // before the command is executed.
            if (this.IsEnterKeyDown && IsEnabled && e.Key == Key.Return)
            {
                TailIconClick?.Invoke(sender, e);
                ExecuteTailIcon();
            }
        }

        /// <summary>
        /// 图标按下后，文本框展开和缩起
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImgTail_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (IsEnabled)
            {
                // Text is cleared before anything else, so TailIconClick handlers and Command both
                // run with an empty Text, and TextChanged has already swapped the icon back to the
                // search image.
                Text = "";
                TailIconClick?.Invoke(sender, e);
                ExecuteTailIcon();
                // Expansion happens only from the collapsed state. When the box is already open, a
                // click just clears the text and fires the event and command.
                if (pART_ContentHost.Visibility == Visibility.Collapsed)
                {
                    //设置展开样式
                    pART_ContentHost.Visibility = Visibility.Visible;
                    watermark.Visibility = Visibility.Visible;
                    // iWidth stays at or below minWidth if the box was never rendered wider. In
                    // that case Width keeps its collapsed value and the restored MinWidth decides
                    // the size.
                    if (iWidth > minWidth)
                    {
                        Width = iWidth;
                    }
                    // This undoes the changes made by OnApplyTemplate and OnLostFocus: the saved
                    // Background and MinWidth return.
                    Background = backgroudColor;
                    this.MinWidth = setMinWidth;
                }
            }
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        private void ExecuteTailIcon()
        {
            // The three dependency properties are each read once, so both execution paths below
            // use the same command, parameter and target.
            ICommand command = Command;
            object commandParameter = CommandParameter;
            IInputElement inputElement = CommandTarget;

            // A RoutedCommand is executed through the overload that takes CommandTarget, so
            // routing starts from that element. The return stops the generic path below from
            // executing the command a second time.
            RoutedCommand routed = command as RoutedCommand;
            if (routed != null && routed.CanExecute(commandParameter, inputElement))
            {
                routed.Execute(commandParameter, inputElement);
                return;
            }
            // Any other command, or a RoutedCommand whose targeted CanExecute was false, goes
            // through the plain ICommand interface. A null Command does nothing.
            if (command != null && command.CanExecute(commandParameter))
                command.Execute(commandParameter);
        }
    }
}
