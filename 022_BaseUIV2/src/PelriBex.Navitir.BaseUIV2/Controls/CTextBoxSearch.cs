/*
 * Turns a TextBox into a search box with an optional leading image and trailing image, styled
 * through dependency properties for the control template to bind to. OnApplyTemplate finds the two
 * images by name and hooks their mouse presses, plus the box's own KeyDown and Loaded events.
 * Pressing the trailing image clears the text, raises TailIconClick and then runs Command. When
 * IsEnterKeyDown is true, the Enter key does the same except for clearing the text. Pressing the
 * leading image only raises HeaderIconClick, and all of these click and key actions are skipped
 * while IsEnabled is false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace  PelriBex.Navitir.BaseUIV2.Controls
{
    public class CTextBoxSearch : TextBox
    {
        public CTextBoxSearch()
            : base()
        {
        }

        /// <summary>
        /// Overriding the default style key makes WPF look up a default style keyed by this type
        /// instead of reusing TextBox's, so the named template parts come from that style.
        /// </summary>
        static CTextBoxSearch()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                      typeof(CTextBoxSearch),
                      new FrameworkPropertyMetadata(typeof(CTextBoxSearch)));
        }

        #region 圆角
        /// <summary>
        /// Uses plain PropertyMetadata with a zero radius, so bindings to it are one-way by
        /// default, unlike most properties below.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(CTextBoxSearch), new PropertyMetadata(new CornerRadius(0D)));
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
        #endregion
        #region 昵称图标
        /// <summary>
        /// Like the other FrameworkPropertyMetadata properties here, it binds two-way by default,
        /// so a XAML binding without Mode writes changes back to its source.
        /// </summary>
        public static readonly DependencyProperty HeaderIconProperty =
           DependencyProperty.Register("HeaderIcon", typeof(ImageSource), typeof(CTextBoxSearch), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public ImageSource HeaderIcon
        {
            get { return (ImageSource)GetValue(HeaderIconProperty); }
            set { SetValue(HeaderIconProperty, value); }
        }
        #endregion
        #region 昵称图标-显示
        /// <summary>
        /// Defaults to Collapsed, so the leading image stays hidden until this is set to Visible,
        /// even when HeaderIcon is set.
        /// </summary>
        public static readonly DependencyProperty HeaderIconVisibileProperty =
        DependencyProperty.Register("HeaderIconVisibile", typeof(Visibility), typeof(CTextBoxSearch), new FrameworkPropertyMetadata(Visibility.Collapsed, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public Visibility HeaderIconVisibile
        {
            get { return (Visibility)GetValue(HeaderIconVisibileProperty); }
            set { SetValue(HeaderIconVisibileProperty, value); }
        }
        #endregion
        #region 昵称图标点击事件
        /// <summary>
        /// Raised with the pressed Image as sender and its MouseButtonEventArgs.
        /// </summary>
        public event EventHandler HeaderIconClick;
        #endregion
        #region 小尾巴图标
        public static readonly DependencyProperty TailIconProperty =
       DependencyProperty.Register("TailIcon", typeof(ImageSource), typeof(CTextBoxSearch), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public ImageSource TailIcon
        {
            get { return (ImageSource)GetValue(TailIconProperty); }
            set { SetValue(TailIconProperty, value); }
        }
        #endregion
        #region 小尾巴图标-显示
        /// <summary>
        /// Defaults to Collapsed in the same way as HeaderIconVisibile.
        /// </summary>
        public static readonly DependencyProperty TailIconVisibileProperty =
        DependencyProperty.Register("TailIconVisibile", typeof(Visibility), typeof(CTextBoxSearch), new FrameworkPropertyMetadata(Visibility.Collapsed, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public Visibility TailIconVisibile
        {
            get { return (Visibility)GetValue(TailIconVisibileProperty); }
            set { SetValue(TailIconVisibileProperty, value); }
        }
        #endregion
        #region 间距
        /// <summary>
        /// Registered with this class as owner, so it is a separate dependency property from the
        /// Padding that TextBox inherits; its default leaves 5 units on the left and right.
        /// </summary>
        public static readonly DependencyProperty PaddingProperty =
        DependencyProperty.Register("Padding", typeof(Thickness), typeof(CTextBoxSearch), new FrameworkPropertyMetadata(new Thickness(5d, 0d, 5d, 0d), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }
        #endregion
        #region 图标高度
        /// <summary>
        /// Neither icon size is read in this class; both default to 24 and only take effect where
        /// the template binds them.
        /// </summary>
        public static readonly DependencyProperty IconHeightProperty =
        DependencyProperty.Register("IconHeight", typeof(double), typeof(CTextBoxSearch), new FrameworkPropertyMetadata(24d, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public double IconHeight
        {
            get { return (double)GetValue(IconHeightProperty); }
            set { SetValue(IconHeightProperty, value); }
        }
        #endregion
        #region 图标宽度
        public static readonly DependencyProperty IconWidthProperty =
        DependencyProperty.Register("IconWidth", typeof(double), typeof(CTextBoxSearch), new FrameworkPropertyMetadata(24d, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public double IconWidth
        {
            get { return (double)GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }
        #endregion
        #region 文本框内容-垂直方向布局
        public static readonly DependencyProperty TextVerticalAlignmentProperty =
        DependencyProperty.Register("TextVerticalAlignment", typeof(VerticalAlignment), typeof(CTextBoxSearch), new FrameworkPropertyMetadata(VerticalAlignment.Center, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public VerticalAlignment TextVerticalAlignment
        {
            get { return (VerticalAlignment)GetValue(TextVerticalAlignmentProperty); }
            set { SetValue(TextVerticalAlignmentProperty, value); }
        }
        #endregion
        #region 提示文本内容
        /// <summary>
        /// Only the template can show the hint text; the class never reads it, and it defaults to
        /// an empty string.
        /// </summary>
        public static readonly DependencyProperty HitTextProperty =
       DependencyProperty.Register("HitText", typeof(string), typeof(CTextBoxSearch), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public string HitText
        {
            get { return (string)GetValue(HitTextProperty); }
            set { SetValue(HitTextProperty, value); }
        }
        #endregion
        #region 提示文本颜色
        /// <summary>
        /// Defaults to null, so the template decides what a missing hint brush looks like.
        /// </summary>
        public static readonly DependencyProperty HitTextColorProperty =
        DependencyProperty.Register("HitTextColor", typeof(SolidColorBrush), typeof(CTextBoxSearch), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public SolidColorBrush HitTextColor
        {
            get { return (SolidColorBrush)GetValue(HitTextColorProperty); }
            set { SetValue(HitTextColorProperty, value); }
        }
        #endregion
        #region 提示文本字体大小
        public static readonly DependencyProperty HitTextFontSizeProperty =
       DependencyProperty.Register("HitTextFontSize", typeof(double), typeof(CTextBoxSearch), new FrameworkPropertyMetadata(18d, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public double HitTextFontSize
        {
            get { return (double)GetValue(HitTextFontSizeProperty); }
            set { SetValue(HitTextFontSizeProperty, value); }
        }
        #endregion
        #region 获得焦点-边框颜色
        /// <summary>
        /// Defaults to null and is not read anywhere in this class.
        /// </summary>
        public static readonly DependencyProperty FocusBorderColorProperty =
        DependencyProperty.Register("FocusBorderColor", typeof(SolidColorBrush), typeof(CTextBoxSearch), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public SolidColorBrush FocusBorderColor
        {
            get { return (SolidColorBrush)GetValue(FocusBorderColorProperty); }
            set { SetValue(FocusBorderColorProperty, value); }
        }
        #endregion
        #region 昵称图标外边距
        /// <summary>
        /// The default keeps 10 units on the outer left and 5 toward the text; TailMargin mirrors
        /// this on the right.
        /// </summary>
        public static readonly DependencyProperty HeaderMarginProperty =
        DependencyProperty.Register("HeaderMargin", typeof(Thickness), typeof(CTextBoxSearch), new FrameworkPropertyMetadata(new Thickness(10d, 0d, 5d, 0d), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public Thickness HeaderMargin
        {
            get { return (Thickness)GetValue(HeaderMarginProperty); }
            set { SetValue(HeaderMarginProperty, value); }
        }
        #endregion
        #region 小尾巴图标外边距
        public static readonly DependencyProperty TailMarginProperty =
        DependencyProperty.Register("TailMargin", typeof(Thickness), typeof(CTextBoxSearch), new FrameworkPropertyMetadata(new Thickness(5d, 0d, 10d, 0d), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public Thickness TailMargin
        {
            get { return (Thickness)GetValue(TailMarginProperty); }
            set { SetValue(TailMarginProperty, value); }
        }
        #endregion
        #region 下边的键盘按下的操作
        /// <summary>
        /// When false (the default), Enter is handled like any other key and neither raises
        /// TailIconClick nor runs Command.
        /// </summary>
        public static readonly DependencyProperty IsEnterKeyDownProperty =
        DependencyProperty.Register("IsEnterKeyDown", typeof(bool), typeof(CTextBoxSearch), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public bool IsEnterKeyDown
        {
            get { return (bool)GetValue(IsEnterKeyDownProperty); }
            set { SetValue(IsEnterKeyDownProperty, value); }
        }
        #endregion
        #region 命令
        /// <summary>
        /// Run after every trailing-image press and every handled Enter key; it may be null, in
        /// which case nothing runs.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
       DependencyProperty.Register("Command", typeof(ICommand), typeof(CTextBoxSearch), new UIPropertyMetadata(null));
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        #endregion
        #region 命令参数
        public static readonly DependencyProperty CommandParameterProperty =
        DependencyProperty.Register("CommandParameter", typeof(object), typeof(CTextBoxSearch), new UIPropertyMetadata(null));
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
        #endregion
        #region 命令源
        /// <summary>
        /// Read only when Command is a RoutedCommand; a plain ICommand never sees it.
        /// </summary>
        public static readonly DependencyProperty CommandTargetProperty =
       DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(CTextBoxSearch), new UIPropertyMetadata(null));
        public IInputElement CommandTarget
        {
            get { return (IInputElement)GetValue(CommandTargetProperty); }
            set { SetValue(CommandTargetProperty, value); }
        }
        #endregion
        #region 模板
        /// <summary>
        /// Both fields are set in OnApplyTemplate and hold the named images from the current
        /// template.
        /// </summary>
        private Image imgHeader;
        private Image imgTail;
        #endregion
        #region 小尾巴图标点击事件
        /// <summary>
        /// Raised with the Image as sender on a mouse press, but with this text box as sender and
        /// KeyEventArgs on Enter, so handlers should not cast the sender or args to one type.
        /// </summary>
        public event EventHandler TailIconClick;
        #endregion
        #region 重写父类模板,并且实现Loaded
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template must contain Image elements named imgHeader and imgTail; if one is
            // missing, the as cast returns null and the subscription that follows throws.
            imgHeader = GetTemplateChild("imgHeader") as Image;
            imgTail = GetTemplateChild("imgTail") as Image;
            // Preview events tunnel, so these handlers see the press before child elements or the
            // text box can mark it handled.
            imgHeader.PreviewMouseLeftButtonDown += ImgHeader_PreviewMouseLeftButtonDown;
            imgTail.PreviewMouseLeftButtonDown += ImgTail_PreviewMouseLeftButtonDown;
            this.KeyDown += CTextBoxBase_KeyDown;
            this.Loaded += CTextBox_Loaded;
        }
        #endregion
        #region 载入加载事件-鼠标光标总算最后一位
        private void CTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Puts the caret after the last character when the control loads; for Text "abc"
            // SelectionStart becomes 3, and for empty text 0.
            this.SelectionStart = this.Text.Length;
        }
        #endregion
        #region 下边的键盘按下的操作
        private void CTextBoxBase_KeyDown(object sender, KeyEventArgs e)
        {
            // Key.Return and Key.Enter are the same enum value, so this matches the main Enter
            // key; all three conditions must hold.
            if (IsEnterKeyDown && IsEnabled && e.Key == Key.Return)
            {
                if (TailIconClick != null)
                {
                    // The event fires before the command runs, so a handler can still change Text
                    // or CommandParameter before ExecuteTailIcon reads them.
                    TailIconClick(sender, e);
                }
                // Unlike a press on the trailing image, Enter keeps the typed text, so the command
                // can search for it.
                ExecuteTailIcon();
            }
        }
        #endregion
        #region 下边的昵称图标点击
        private void ImgHeader_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (IsEnabled && HeaderIconClick != null)
            {
                // Only the event is raised here; the leading image has no command of its own.
                HeaderIconClick(sender, e);
            }
        }
        #endregion
        #region 下边的后尾巴点击
        private void ImgTail_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (IsEnabled)
            {
                // Cleared first, so TailIconClick handlers and the command both see an empty Text.
                Text = "";
                if (TailIconClick != null)
                {
                    TailIconClick(sender, e);
                }
                ExecuteTailIcon();
            }
        }
        /// <summary>
        /// Runs Command with CommandParameter, checking CanExecute first so a command that reports
        /// false is silently skipped.
        /// </summary>
        private void ExecuteTailIcon()
        {
            object cmd = this.Command;
            object cmdParam = this.CommandParameter;
            object cmdTarget = this.CommandTarget;

            RoutedCommand command = cmd as RoutedCommand;
            // A RoutedCommand is checked and run against CommandTarget, which lets it route from
            // an element other than the focused one.
            if (command != null && command.CanExecute(cmdParam, (IInputElement)cmdTarget))
            {
                command.Execute(cmdParam, (IInputElement)cmdTarget);
            }
            else
            {
                // Reached for a non-routed command, but also for a RoutedCommand whose first check
                // failed, since the else branch casts the same object again and tests it through
                // the plain ICommand interface.
                ICommand command2 = cmd as ICommand;
                if (command2 != null)
                {
                    // Only the parameter is passed here; with Command null, both casts yield null
                    // and nothing happens.
                    if (command2.CanExecute(cmdParam))
                    {
                        command2.Execute(cmdParam);
                    }
                }
            } 
        }

        #endregion
    }
}
