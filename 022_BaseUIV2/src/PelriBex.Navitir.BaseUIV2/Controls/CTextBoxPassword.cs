/*
 * A templated input box that pairs a plain TextBox and a PasswordBox from its template and chooses
 * between them through IsPassword, which follows whether PasswordChar is the null character. Edits
 * in the TextBox are copied into the PasswordBox, and PasswordBox changes are copied into Text.
 * Two guard flags, pswChanging and setHiting, stop the change handlers from feeding each other.
 * When a box loses focus while empty, HitText is written into Text as a hint in HitTextColor, and
 * it is removed again on focus. The border shows the configured FocusBorderColor only while a box
 * is hovered or focused, and icon clicks and key presses are raised again as this control's own
 * events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace PelriBex.Navitir.BaseUIV2.Controls
{
    public class CTextBoxPassword : Control
    {
        #region  自定义属性

        /// <summary>
        /// LOGO图标
        /// </summary>
        public ImageSource HeaderIcon
        {
            get
            {
                return (ImageSource)GetValue(HeaderIconProperty);
            }
            set
            {
                SetValue(HeaderIconProperty, value);
            }
        }

        /// <summary>
        /// LOGO图标
        /// </summary>
        public static readonly DependencyProperty HeaderIconProperty = DependencyProperty.Register("HeaderIcon", typeof(ImageSource), typeof(CTextBoxPassword),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// LOGO图标是否可见
        /// </summary>
        public Visibility HeaderIconVisibile
        {
            get
            {
                return (Visibility)GetValue(HeaderIconVisibileProperty);
            }
            set
            {
                SetValue(HeaderIconVisibileProperty, value);
            }
        }

        /// <summary>
        /// LOGO图标是否可见
        /// </summary>
        public static readonly DependencyProperty HeaderIconVisibileProperty = DependencyProperty.Register("HeaderIconVisibile",
            typeof(Visibility), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(Visibility.Collapsed,
            FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 尾部按钮图标
        /// </summary>
        public ImageSource TailIcon
        {
            get
            {
                return (ImageSource)GetValue(TailIconProperty);
            }
            set
            {
                SetValue(TailIconProperty, value);
            }
        }

        /// <summary>
        /// 尾部按钮图标
        /// </summary>
        public static readonly DependencyProperty TailIconProperty = DependencyProperty.Register(
        "TailIcon", typeof(ImageSource), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(null,
        FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 尾部按钮是否可见
        /// </summary>
        public Visibility TailIconVisibile
        {
            get
            {
                return (Visibility)GetValue(TailIconVisibileProperty);
            }
            set
            {
                SetValue(TailIconVisibileProperty, value);
            }
        }

        /// <summary>
        /// 尾部按钮是否可见
        /// </summary>
        public static readonly DependencyProperty TailIconVisibileProperty = DependencyProperty.Register(
            "TailIconVisibile", typeof(Visibility), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(Visibility.Collapsed,
            FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 是否允许输入
        /// </summary>
        public bool InputEnable
        {
            // Only the icon click handlers read this. When it is false, an icon click raises
            // ClickEvent instead of focusing the TextBox and raising HeaderIconClick or
            // TailIconClick.
            get
            {
                return (bool)GetValue(InputEnableProperty);
            }
            set
            {
                SetValue(InputEnableProperty, value);
            }
        }

        /// <summary>
        /// 是否允许输入
        /// </summary>
        public static readonly DependencyProperty InputEnableProperty = DependencyProperty.Register("InputEnable",
            typeof(bool), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(true,
            FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 是否只读状态
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return (bool)GetValue(ReadOnlyProperty);
            }
            set
            {
                SetValue(ReadOnlyProperty, value);
            }
        }

        /// <summary>
        /// 是否只读状态
        /// </summary>
        public static readonly DependencyProperty ReadOnlyProperty = DependencyProperty.Register("ReadOnly",
            typeof(bool), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(false,
            FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 背景颜色
        /// </summary>
        public SolidColorBrush BackGroundColor
        {
            get
            {
                return (SolidColorBrush)GetValue(BackGroundColorProperty);
            }
            set
            {
                SetValue(BackGroundColorProperty, value);
            }
        }

        /// <summary>
        /// 背景颜色
        /// </summary>
        public static readonly DependencyProperty BackGroundColorProperty = DependencyProperty.Register("BackGroundColor",
            typeof(SolidColorBrush), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(null,
            FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 只读状态下背景颜色
        /// </summary>
        public SolidColorBrush ReadOnlyBackColor
        {
            get
            {
                return (SolidColorBrush)GetValue(ReadOnlyBackColorProperty);
            }
            set
            {
                SetValue(ReadOnlyBackColorProperty, value);
            }
        }

        /// <summary>
        /// 只读状态下背景颜色
        /// </summary>
        public static readonly DependencyProperty ReadOnlyBackColorProperty = DependencyProperty.Register("ReadOnlyBackColor",
            typeof(SolidColorBrush), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(null,
            FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 焦点状态下字体颜色
        /// </summary>
        public SolidColorBrush FocusTextColor
        {
            get
            {
                return (SolidColorBrush)GetValue(FocusTextColorProperty);
            }
            set
            {
                SetValue(FocusTextColorProperty, value);
            }
        }

        /// <summary>
        /// 焦点状态下字体颜色
        /// </summary>
        public static readonly DependencyProperty FocusTextColorProperty = DependencyProperty.Register("FocusTextColor",
            typeof(SolidColorBrush), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(null,
            FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 焦点状态下边框颜色
        /// </summary>
        public SolidColorBrush FocusBorderColor
        {
            get
            {
                return (SolidColorBrush)GetValue(FocusBorderColorProperty);
            }
            set
            {
                SetValue(FocusBorderColorProperty, value);
            }
        }

        /// <summary>
        /// 焦点状态下边框颜色
        /// </summary>
        public static readonly DependencyProperty FocusBorderColorProperty = DependencyProperty.Register("FocusBorderColor",
            typeof(SolidColorBrush), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(null,
            FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 焦点状态下边框粗细
        /// </summary>
        public int FocusBorderSize
        {
            get
            {
                return (int)GetValue(FocusBorderSizeProperty);
            }
            set
            {
                SetValue(FocusBorderSizeProperty, value);
            }
        }

        /// <summary>
        /// 焦点状态下边框粗细
        /// </summary>
        public static readonly DependencyProperty FocusBorderSizeProperty = DependencyProperty.Register("FocusBorderSize",
            typeof(int), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(0,
            FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 是否允许多行
        /// </summary>
        public bool IsMultiline
        {
            get
            {
                return (bool)GetValue(IsMultilineProperty);
            }
            set
            {
                SetValue(IsMultilineProperty, value);
            }
        }

        /// <summary>
        /// 是否允许多行
        /// </summary>
        public static readonly DependencyProperty IsMultilineProperty = DependencyProperty.Register("IsMultiline",
            typeof(bool), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(false,
            FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 是否允许回车
        /// </summary>
        public bool AcceptReturnButton
        {
            get
            {
                return (bool)GetValue(AcceptReturnButtonProperty);
            }
            set
            {
                SetValue(AcceptReturnButtonProperty, value);
            }
        }

        /// <summary>
        /// 是否允许回车
        /// </summary>
        public static readonly DependencyProperty AcceptReturnButtonProperty = DependencyProperty.Register("AcceptReturnButton",
            typeof(bool), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(false,
            FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 是否按下回车
        /// </summary>
        public bool IsEnterKeyDown
        {
            // Every KeyDown in either box writes this value. It is true only when that key was
            // Return, and it stays true until the next key press that is not Return.
            get
            {
                return (bool)GetValue(IsEnterKeyDownProperty);
            }
            set
            {
                SetValue(IsEnterKeyDownProperty, value);
            }
        }

        /// <summary>
        /// 是否按下回车
        /// </summary>
        public static readonly DependencyProperty IsEnterKeyDownProperty = DependencyProperty.Register("IsEnterKeyDown",
            typeof(bool), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(false,
            FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 左侧内边距
        /// </summary>
        public int PaddingLeft
        {
            get
            {
                return (int)GetValue(PaddingLeftProperty);
            }
            set
            {
                SetValue(PaddingLeftProperty, value);
            }
        }

        /// <summary>
        /// 左侧内边距
        /// </summary>
        public static readonly DependencyProperty PaddingLeftProperty = DependencyProperty.Register("PaddingLeft",
            typeof(int), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(5, FrameworkPropertyMetadataOptions.AffectsRender |
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 右侧内边距
        /// </summary>
        public int PaddingRight
        {
            get
            {
                return (int)GetValue(PaddingRightProperty);
            }
            set
            {
                SetValue(PaddingRightProperty, value);
            }
        }

        /// <summary>
        /// 右侧内边距
        /// </summary>
        public static readonly DependencyProperty PaddingRightProperty = DependencyProperty.Register("PaddingRight",
            typeof(int), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(5, FrameworkPropertyMetadataOptions.AffectsRender |
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 最大输入字符数
        /// </summary>
        public int InputMaxLength
        {
            get
            {
                return (int)GetValue(InputMaxLengthProperty);
            }
            set
            {
                SetValue(InputMaxLengthProperty, value);
            }
        }

        /// <summary>
        /// 最大输入字符数
        /// </summary>
        public static readonly DependencyProperty InputMaxLengthProperty = DependencyProperty.Register("InputMaxLength",
            typeof(int), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(32767, FrameworkPropertyMetadataOptions.AffectsRender |
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 字体
        /// </summary>
        public System.Windows.Media.FontFamily TextFont
        {
            get
            {
                return (System.Windows.Media.FontFamily)GetValue(TextFontProperty);
            }
            set
            {
                SetValue(TextFontProperty, value);
            }
        }

        /// <summary>
        /// 字体
        /// </summary>
        public static readonly DependencyProperty TextFontProperty = DependencyProperty.Register("TextFont",
            typeof(System.Windows.Media.FontFamily), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender |
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 字体大小
        /// </summary>
        public double TextFontSize
        {
            get
            {
                return (double)GetValue(TextFontSizeProperty);
            }
            set
            {
                SetValue(TextFontSizeProperty, value);
            }
        }

        /// <summary>
        /// 字体大小
        /// </summary>
        public static readonly DependencyProperty TextFontSizeProperty = DependencyProperty.Register("TextFontSize",
            typeof(double), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(18.0, FrameworkPropertyMetadataOptions.AffectsRender |
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 文本内容
        /// </summary>
        public string Text
        {
            // While the hint is shown, this holds HitText itself rather than user input.
            // SetHitText writes it, and every PasswordBox change overwrites it.
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// 文本内容
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text",
            typeof(string), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender |
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 密码字符
        /// </summary>
        public char PasswordChar
        {
            get
            {
                return (char)GetValue(PasswordCharProperty);
            }
            // The CLR setter runs only when the property is assigned from code. WPF bindings and
            // the XAML processor call SetValue directly, so for them the box switch below does not
            // happen here.
            set
            {
                SetValue(PasswordCharProperty, value);
                // Before OnApplyTemplate has found the parts, the value is only stored.
                // OnApplyTemplate derives IsPassword from it later.
                if (this.txtValue == null)
                {
                    return;
                }
                // The caret position carries across the switch. For example, setting '*' with the
                // TextBox caret at 3 focuses the PasswordBox and puts its caret at 3 with nothing
                // selected.
                int oldStart = this.txtValue.SelectionStart;
                // The null character means no masking, so the plain TextBox is made active,
                // focused and given back its caret.
                if (value.Equals('\0'))
                {
                    this.IsPassword = false;
                    this.txtValue.Focus();
                    this.txtValue.SelectionStart = oldStart;
                }
                else
                {
                    this.IsPassword = true;
                    this.txtValuePsw.Focus();
                    SetSelection(this.txtValuePsw, oldStart, 0);
                }
            }
        }

        /// <summary>
        /// 密码字符
        /// </summary>
        public static readonly DependencyProperty PasswordCharProperty = DependencyProperty.Register("PasswordChar",
            typeof(char), typeof(CTextBoxPassword), new FrameworkPropertyMetadata('\0', FrameworkPropertyMetadataOptions.AffectsRender |
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// PasswordBox has no public selection method, so this calls its non-public instance Select
        /// method by reflection. If GetMethod finds no such method, it returns null and the Invoke
        /// call throws a NullReferenceException.
        /// </summary>
        void SetSelection(PasswordBox passwordBox, int start, int length)
        {
            passwordBox.GetType().GetMethod("Select", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(passwordBox, new object[] { start, length });
        }

        /// <summary>
        /// 是否处于密码输入状态
        /// </summary>
        public bool IsPassword
        {
            // Which box is in use is decided by writing this value. OnApplyTemplate, the
            // PasswordChar setter, SetHitText and TxtValue_KeyDown all set it.
            get
            {
                return (bool)GetValue(IsPasswordProperty);
            }
            set
            {
                SetValue(IsPasswordProperty, value);
            }
        }

        /// <summary>
        /// 是否处于密码输入状态
        /// </summary>
        public static readonly DependencyProperty IsPasswordProperty = DependencyProperty.Register("IsPassword",
            typeof(bool), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender |
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 离开状态下的提示文本
        /// </summary>
        public string HitText
        {
            // The hint is shown by putting this string into Text. A TextBox whose text equals it
            // is therefore treated as showing the hint and is emptied on focus.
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
        /// 离开状态下的提示文本
        /// </summary>
        public static readonly DependencyProperty HitTextProperty = DependencyProperty.Register("HitText",
            typeof(string), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender |
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 离开状态下的提示文本颜色
        /// </summary>
        public SolidColorBrush HitTextColor
        {
            get
            {
                return (SolidColorBrush)GetValue(HitTextColorProperty);
            }
            set
            {
                SetValue(HitTextColorProperty, value);
            }
        }

        /// <summary>
        /// 离开状态下的提示文本颜色
        /// </summary>
        public static readonly DependencyProperty HitTextColorProperty = DependencyProperty.Register("HitTextColor",
            typeof(SolidColorBrush), typeof(CTextBoxPassword), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender |
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        #endregion

        #region 事件

        /// <summary>
        /// Raised after an edit in the TextBox and after a PasswordBox change, with the inner box
        /// as sender.
        /// </summary>
        public event EventHandler TextValueChanged;
        /// <summary>
        /// Raised on a left press on the header image, but only while InputEnable is true.
        /// </summary>
        public event EventHandler HeaderIconClick;
        /// <summary>
        /// Raised by a left press on the tail image while InputEnable is true. It is also raised by
        /// Return in either box when AcceptReturnButton is set and TextKeyDownEvent has a
        /// subscriber.
        /// </summary>
        public event EventHandler TailIconClick;
        /// <summary>
        /// Raised in place of the icon events when InputEnable is false, and on any left press on
        /// the TextBlock part.
        /// </summary>
        public event EventHandler ClickEvent;
        /// <summary>
        /// Raised for each KeyDown in either box, after IsEnterKeyDown and the active box have been
        /// updated.
        /// </summary>
        public event EventHandler TextKeyDownEvent;

        #endregion

        #region 基础变量
        /// <summary>
        /// 文本输入框
        /// </summary>
        private System.Windows.Controls.TextBox txtValue;

        /// <summary>
        /// The masked counterpart of txtValue. Txt_TextChanged copies TextBox text into it, and its
        /// own changes are copied into Text.
        /// </summary>
        private System.Windows.Controls.PasswordBox txtValuePsw;

        /// <summary>
        /// 离开状态下的提示文本
        /// </summary>
        private TextBlock tblock;

        /// <summary>
        /// 左侧LOGO图标
        /// </summary>
        private System.Windows.Controls.Image imgHeader;

        /// <summary>
        /// 右侧图标
        /// </summary>
        private System.Windows.Controls.Image imgTail;

        /// <summary>
        /// The highlight border, captured from FocusBorderColor in OnApplyTemplate. It is needed
        /// because FocusBorderColor is then reused as the live border and swapped between this
        /// value and BackGroundColor.
        /// </summary>
        private SolidColorBrush borderColor;
        /// <summary>
        /// 设置提示文本
        /// </summary>
        private bool setHiting = false;

        /// <summary>
        /// True only while TxtValuePsw_PasswordChanged writes Text. Txt_TextChanged ignores TextBox
        /// changes raised during that write, which keeps the two boxes from copying into each
        /// other.
        /// </summary>
        private bool pswChanging = false;

        /// <summary>
        /// The password mode, remembered outside SetHitText because SetHitText forces IsPassword
        /// off while the hint is shown. Each KeyDown restores IsPassword from this value.
        /// </summary>
        private bool passWordTemp = false;

        #endregion

        #region 方法
        /// <summary>
        /// Points the default style key at this type, so the theme style keyed by CTextBoxPassword
        /// supplies the template that OnApplyTemplate reads.
        /// </summary>
        static CTextBoxPassword()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CTextBoxPassword), new FrameworkPropertyMetadata(typeof(CTextBoxPassword)));
        }

        /// <summary>
        /// 在具有<see cref="T:System.Windows.FrameworkElement" />派生类并显式定义一个样式的更新应用时调用。
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Each part is cast with as and then used without a check. The template must therefore
            // supply a TextBox, a PasswordBox, a TextBlock and two Images under these names, or
            // the handler wiring below throws a NullReferenceException.
            txtValue = this.GetTemplateChild("txtValue") as System.Windows.Controls.TextBox;
            txtValuePsw = this.GetTemplateChild("txtValuePsw") as PasswordBox;
            tblock = this.GetTemplateChild("tblock") as TextBlock;
            imgHeader = this.GetTemplateChild("imgHeader") as System.Windows.Controls.Image;
            imgTail = this.GetTemplateChild("imgTail") as System.Windows.Controls.Image;

            // Both boxes share the hover, focus and key handlers, and those handlers tell the
            // boxes apart by sender where it matters.
            txtValue.MouseMove += Txt_MouseMove;
            txtValue.MouseLeave += Txt_MouseLeave;
            txtValue.LostFocus += TxtValue_LostFocus;
            txtValue.GotFocus += TxtValue_GotFocus;

            txtValuePsw.MouseMove += Txt_MouseMove;
            txtValuePsw.MouseLeave += Txt_MouseLeave;
            txtValuePsw.LostFocus += TxtValue_LostFocus;
            txtValuePsw.GotFocus += TxtValue_GotFocus;

            txtValue.TextChanged += Txt_TextChanged;
            txtValue.KeyDown += TxtValue_KeyDown;

            txtValuePsw.PasswordChanged += TxtValuePsw_PasswordChanged;
            txtValuePsw.KeyDown += TxtValue_KeyDown;

            imgHeader.PreviewMouseLeftButtonDown += ImgHeader_PreviewMouseLeftButtonDown;
            imgTail.PreviewMouseLeftButtonDown += ImgTail_PreviewMouseLeftButtonDown;
            tblock.PreviewMouseLeftButtonDown += Tblock_PreviewMouseLeftButtonDown;
            // The starting mode comes from PasswordChar, because a value set before the template
            // existed never reached the setter's switch logic.
            if (this.PasswordChar.Equals('\0'))
            {
                this.IsPassword = false;
            }
            else
            {
                this.IsPassword = true;
            }
            // Saved after IsPassword is derived, so the first KeyDown restores this same mode.
            this.passWordTemp = this.IsPassword;
            // Order matters here. The configured highlight is copied out before FocusBorderColor
            // is overwritten with BackGroundColor, so the border matches the background until a
            // hover or focus restores the saved color.
            this.borderColor = this.FocusBorderColor;
            this.FocusBorderColor = this.BackGroundColor;
        }

        /// <summary>
        /// Handles edits in the plain TextBox by clearing a leftover hint, copying the text into
        /// the PasswordBox and reporting the change.
        /// </summary>
        private void Txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Returns early for TextBox changes raised while Text is being copied from the
            // PasswordBox or while SetHitText writes or clears the hint. Neither kind of change is
            // copied into the PasswordBox or reported through TextValueChanged.
            if (pswChanging || setHiting)
            {
                return;
            }
            Console.WriteLine(setHiting.ToString());
            // Empties the box if its text still equals HitText.
            SetHitText(true);
            // Setting Password goes through PasswordChanged, so TxtValuePsw_PasswordChanged also
            // runs and writes Text from the new password.
            this.txtValuePsw.Password = txtValue.Text;
            if (this.TextValueChanged != null)
            {
                this.TextValueChanged(sender, e);
            }
        }

        /// <summary>
        /// 筛选提示文本
        /// </summary>
        private void SetHitText(bool isFocused)
        {
            try
            {
                if (this.setHiting)
                {
                    return;
                }
                Console.WriteLine(1);
                // setHiting stays raised for the whole body, so Txt_TextChanged ignores the
                // TextBox changes caused by writing Text here.
                this.setHiting = true;
                if (isFocused)
                {
                    // On the focus path, only a box still showing the hint is changed. With a
                    // HitText of "Name" and text "Name", the foreground becomes FocusTextColor,
                    // Text becomes empty and masking returns if PasswordChar is set.
                    if (string.Equals(this.txtValue.Text, this.HitText))
                    {
                        this.txtValue.Foreground = this.FocusTextColor;
                        this.Text = string.Empty;
                        // The mode is recomputed from PasswordChar, undoing the plain mode that
                        // the blur path forced to show the hint.
                        this.IsPassword = !this.PasswordChar.Equals('\0');
                        if (this.IsPassword)
                        {
                            this.txtValuePsw.Focus();
                        }
                    }
                }
                else if (string.IsNullOrEmpty(this.txtValue.Text))
                {
                    // On the blur path with empty text, masking is turned off so the hint appears
                    // in the plain TextBox. The hint then becomes Text, the caret moves to its end
                    // and HitTextColor is applied. For example, a five-character hint leaves
                    // SelectionStart at 5.
                    this.IsPassword = false;
                    this.Text = this.HitText;
                    this.txtValue.SelectionStart = this.txtValue.Text.Length;
                    this.txtValue.Foreground = this.HitTextColor;
                }
            }
            finally
            {
                Console.WriteLine(2);
                this.setHiting = false;
            }

        }

        /// <summary>
        /// Copies every PasswordBox change into Text and reports it. pswChanging stays set for the
        /// whole write and is cleared in finally, even if a TextValueChanged subscriber throws.
        /// </summary>
        private void TxtValuePsw_PasswordChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                pswChanging = true;
                this.Text = txtValuePsw.Password;
                if (this.TextValueChanged != null)
                {
                    this.TextValueChanged(sender, e);
                }
            }
            finally
            {
                pswChanging = false;
            }

        }

        private void TxtValue_KeyDown(object sender, KeyEventArgs e)
        {
            // True only for Return; any other key clears it.
            this.IsEnterKeyDown = e.Key == Key.Return;
            // Restores the saved mode, undoing the plain mode that SetHitText forces while the
            // hint is shown, and moves focus to the PasswordBox when masking is back on.
            this.IsPassword = passWordTemp;
            if (this.IsPassword)
            {
                txtValuePsw.Focus();
            }
            // The shortcut from Return to TailIconClick sits inside this check, so it fires only
            // when TextKeyDownEvent has a subscriber and AcceptReturnButton is true.
            if (this.TextKeyDownEvent != null)
            {
                this.TextKeyDownEvent(sender, e);
                if (e.Key == Key.Return && this.TailIconClick != null && this.AcceptReturnButton)
                {
                    this.TailIconClick(sender, e);
                }
            }
        }

        private void ImgHeader_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With input enabled, the click focuses the TextBox and raises HeaderIconClick.
            // Otherwise it is reported through ClickEvent as a click on the whole control.
            if (InputEnable)
            {
                this.txtValue.Focus();
                if (this.HeaderIconClick != null)
                {
                    this.HeaderIconClick(sender, e);
                    return;
                }
            }
            else
            {
                this.CTextBox_Click(sender, e);
            }
        }

        private void ImgTail_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same split as the header icon: focus and TailIconClick when input is enabled,
            // ClickEvent when it is not.
            if (InputEnable)
            {
                this.txtValue.Focus();
                if (this.TailIconClick != null)
                {
                    this.TailIconClick(sender, e);
                }
            }
            else
            {
                this.CTextBox_Click(sender, e);
            }
            // Refreshed after the TailIconClick subscribers have run, so a PasswordChar they
            // change is the mode that the next KeyDown restores.
            if (this.PasswordChar.Equals('\0'))
            {
                passWordTemp = false;
            }
            else
            {
                passWordTemp = true;
            }
        }

        private void Tblock_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A left press on the TextBlock part always counts as a click on the whole control,
            // whatever InputEnable is.
            this.CTextBox_Click(sender, e);
        }

        /// <summary>
        /// 文本框点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CTextBox_Click(object sender, EventArgs e)
        {
            // With no subscriber, the click is dropped.
            if (this.ClickEvent != null)
            {
                this.ClickEvent(sender, e);
            }
        }

        /// <summary>
        /// 鼠标离开事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void Txt_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.SetStyleByMouse(sender, false);
        }

        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void Txt_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.SetStyleByMouse(sender, true);
        }

        /// <summary>
        /// The border is updated first and the hint second, so an empty box gets HitText as soon as
        /// it loses focus.
        /// </summary>
        private void TxtValue_LostFocus(object sender, RoutedEventArgs e)
        {
            Console.WriteLine(3);
            Console.WriteLine(IsPassword);
            this.SetStyleByMouse(sender, false);
            this.SetHitText(false);
        }

        private void TxtValue_GotFocus(object sender, RoutedEventArgs e)
        {
            Console.WriteLine(4);
            // Removes the hint when the box gains focus, which may also switch the active box back
            // to the PasswordBox.
            this.SetHitText(true);
        }

        /// <summary>
        /// 设置样式
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="mouseHover">鼠标是否悬浮</param>
        private void SetStyleByMouse(object sender, bool mouseHover)
        {
            // The sender's focus counts only if it is one of the two boxes. Any other sender is
            // treated as unfocused, so only mouseHover decides.
            bool temp = false;
            var txtTemp = sender as System.Windows.Controls.TextBox;
            if (txtTemp != null)
            {
                temp = txtTemp.IsFocused;
            }
            else
            {
                var pswTemp = sender as System.Windows.Controls.PasswordBox;
                if (pswTemp != null)
                {
                    temp = pswTemp.IsFocused;
                }
            }
            // The highlight shows while the pointer is over the box or the box holds focus. For
            // example, moving the mouse off a focused box keeps the highlight, and losing focus
            // with the pointer elsewhere restores BackGroundColor.
            if (temp || mouseHover)
            {
                this.FocusBorderColor = this.borderColor;
            }
            else
            {
                this.FocusBorderColor = this.BackGroundColor;
            }
        }
        #endregion
    }
}
