/*
 * Defines a templated check box whose Checked state flips on a left-button press anywhere on a
 * DockPanel named "dp" in its template, so the box and its text respond alike. The static
 * constructor registers every styling and state property as a dependency property and sets the
 * default style key to the control's own type, so its look comes from a style keyed by that type.
 * OnApplyTemplate hooks the press handler once the template exists. The handler then toggles
 * Checked and, if a Command is set, runs it with CommandParameter and CommandTarget.
 * DisableAutoChecked switches the whole press handling off.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace PelriBex.Navitir.BaseUIV2.Controls
{
    /// <summary>
    /// 改写checkBox控件让复选框和文字一样可以点击
    /// </summary>
    public class CCheckBox : Control
    {
        /// <summary>
        /// Backing identifiers for the public properties below. Each wrapper only forwards to
        /// GetValue or SetValue, so bindings, styles and templates read and write through these
        /// fields and not through the wrappers.
        /// </summary>
        public static readonly DependencyProperty ContentProperty;
        public static readonly DependencyProperty BorderColorProperty;
        public static readonly DependencyProperty MouseOverBorderColorProperty;
        public static readonly DependencyProperty TextFontProperty;
        public static readonly DependencyProperty TextFontSizeProperty;
        public static readonly DependencyProperty TextForeColorProperty;
        public static readonly DependencyProperty DisableTextForeColorProperty;
        public static readonly DependencyProperty CheckImageProperty;
        public static readonly DependencyProperty UnCheckImageProperty;
        public static readonly DependencyProperty CheckedProperty;
        public static readonly DependencyProperty CheckSizeProperty;
        public static readonly DependencyProperty CheckMarginProperty;
        public static readonly DependencyProperty CommandProperty;
        public static readonly DependencyProperty CommandParameterProperty;
        public static readonly DependencyProperty CommandTargetProperty;

      
        static CCheckBox()
        {
            // Every styling and state property uses AffectsRender and BindsTwoWayByDefault, so a
            // binding to Checked, for example, pushes the toggled value back to its source without
            // Mode=TwoWay. Defaults are a white border, a red mouse-over border, white text in
            // both enabled and disabled states, 18 for the text size, 16 for the box size and a
            // uniform margin of 5. The text, the font and both images default to null.
            CCheckBox.ContentProperty = DependencyProperty.Register("Content", typeof(string), typeof(CCheckBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            CCheckBox.BorderColorProperty = DependencyProperty.Register("BorderColor", typeof(SolidColorBrush), typeof(CCheckBox), new FrameworkPropertyMetadata(new SolidColorBrush(Colors.White), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            CCheckBox.MouseOverBorderColorProperty = DependencyProperty.Register("MouseOverBorderColor", typeof(SolidColorBrush), typeof(CCheckBox), new FrameworkPropertyMetadata(new SolidColorBrush(Colors.Red), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            CCheckBox.TextFontProperty = DependencyProperty.Register("TextFont", typeof(FontFamily), typeof(CCheckBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            CCheckBox.TextFontSizeProperty = DependencyProperty.Register("TextFontSize", typeof(double), typeof(CCheckBox), new FrameworkPropertyMetadata(18d, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            CCheckBox.TextForeColorProperty = DependencyProperty.Register("TextForeColor", typeof(SolidColorBrush), typeof(CCheckBox), new FrameworkPropertyMetadata(new SolidColorBrush(Colors.White), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            CCheckBox.DisableTextForeColorProperty = DependencyProperty.Register("DisableTextForeColor", typeof(SolidColorBrush), typeof(CCheckBox), new FrameworkPropertyMetadata(new SolidColorBrush(Colors.White), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            CCheckBox.CheckImageProperty = DependencyProperty.Register("CheckImage", typeof(ImageSource), typeof(CCheckBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            CCheckBox.UnCheckImageProperty = DependencyProperty.Register("UnCheckImage", typeof(ImageSource), typeof(CCheckBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            CCheckBox.CheckedProperty = DependencyProperty.Register("Checked", typeof(bool), typeof(CCheckBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            CCheckBox.CheckSizeProperty = DependencyProperty.Register("CheckSize", typeof(double), typeof(CCheckBox), new FrameworkPropertyMetadata(16d, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            CCheckBox.CheckMarginProperty = DependencyProperty.Register("CheckMargin", typeof(Thickness), typeof(CCheckBox), new FrameworkPropertyMetadata(new Thickness(5), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            // The three command properties use plain UIPropertyMetadata, so unlike the properties
            // above they bind one way by default and do not request a re-render when changed.
            CCheckBox.CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(CCheckBox), new UIPropertyMetadata(null));


            CCheckBox.CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(CCheckBox), new UIPropertyMetadata(null));


            CCheckBox.CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(CCheckBox), new UIPropertyMetadata(null));

            // Makes the control look up its default style by the CCheckBox type. OnApplyTemplate
            // depends on the template from that style.
            CCheckBox.DefaultStyleKeyProperty.OverrideMetadata(typeof(CCheckBox), new FrameworkPropertyMetadata(typeof(CCheckBox)));
        }


        
        /// <summary>
        /// 文本
        /// </summary>
        public string Content
        {
            get
            {
                return (string)GetValue(CCheckBox.ContentProperty);
            }
            set
            {
                SetValue(CCheckBox.ContentProperty, value);
            }
        }


        
        /// <summary>
        /// 边框颜色
        /// </summary>
        public SolidColorBrush BorderColor
        {
            get
            {
                return (SolidColorBrush)GetValue(CCheckBox.BorderColorProperty);
            }
            set
            {
                SetValue(CCheckBox.BorderColorProperty, value);
            }
        }


        
        /// <summary>
        /// 边框鼠标悬浮颜色
        /// </summary>
        public SolidColorBrush MouseOverBorderColor
        {
            get
            {
                return (SolidColorBrush)GetValue(CCheckBox.MouseOverBorderColorProperty);
            }
            set
            {
                SetValue(CCheckBox.MouseOverBorderColorProperty, value);
            }
        }


        
        /// <summary>
        /// 文本字体
        /// </summary>
        public FontFamily TextFont
        {
            get
            {
                return (FontFamily)GetValue(CCheckBox.TextFontProperty);
            }
            set
            {
                SetValue(CCheckBox.TextFontProperty, value);
            }
        }


        
        /// <summary>
        /// 文本字体大小
        /// </summary>
        public double TextFontSize
        {
            get
            {
                return (double)GetValue(CCheckBox.TextFontSizeProperty);
            }
            set
            {
                SetValue(CCheckBox.TextFontSizeProperty, value);
            }
        }


        
        /// <summary>
        /// 文本字体颜色
        /// </summary>
        public SolidColorBrush TextForeColor
        {
            get
            {
                return (SolidColorBrush)GetValue(CCheckBox.TextForeColorProperty);
            }
            set
            {
                SetValue(CCheckBox.TextForeColorProperty, value);
            }
        }


        
        /// <summary>
        /// 不可用文本字体颜色
        /// </summary>
        public SolidColorBrush DisableTextForeColor
        {
            get
            {
                return (SolidColorBrush)GetValue(CCheckBox.DisableTextForeColorProperty);
            }
            set
            {
                SetValue(CCheckBox.DisableTextForeColorProperty, value);
            }
        }


        
        /// <summary>
        /// 选中状态图片
        /// </summary>
        public ImageSource CheckImage
        {
            get
            {
                // Not read by any code in this class; it defaults to null, as does UnCheckImage.
                return (ImageSource)GetValue(CCheckBox.CheckImageProperty);
            }
            set
            {
                SetValue(CCheckBox.CheckImageProperty, value);
            }
        }

        
        /// <summary>
        /// 未选中状态图片
        /// </summary>
        public ImageSource UnCheckImage
        {
            get
            {
                return (ImageSource)GetValue(CCheckBox.UnCheckImageProperty);
            }
            set
            {
                SetValue(CCheckBox.UnCheckImageProperty, value);
            }
        }


        
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool Checked
        {
            // Written by the press handler as well as by callers. Because the property binds
            // two-way by default, each toggle reaches a bound source before any command runs.
            get
            {
                return (bool)GetValue(CCheckBox.CheckedProperty);
            }
            set
            {
                SetValue(CCheckBox.CheckedProperty, value);
            }
        }


        
        /// <summary>
        /// 选择框大小
        /// </summary>
        public double CheckSize
        {
            get
            {
                // Defaults to 16 and, like CheckMargin, is only stored here. No code in this class
                // measures or places the box with it.
                return (double)GetValue(CCheckBox.CheckSizeProperty);
            }
            set
            {
                SetValue(CCheckBox.CheckSizeProperty, value);
            }
        }


        
        /// <summary>
        /// 选择框Margin
        /// </summary>
        public Thickness CheckMargin
        {
            get
            {
                return (Thickness)GetValue(CCheckBox.CheckMarginProperty);
            }
            set
            {
                SetValue(CCheckBox.CheckMarginProperty, value);
            }
        }


        /// <summary>
        /// 绑定命令
        /// </summary>
        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue(CCheckBox.CommandProperty);
            }
            set
            {
                SetValue(CCheckBox.CommandProperty, value);
            }
        }


        /// <summary>
        /// 命令参数
        /// </summary>
        public object CommandParameter
        {
            get
            {
                return GetValue(CCheckBox.CommandParameterProperty);
            }
            set
            {
                SetValue(CCheckBox.CommandParameterProperty, value);
            }
        }

        /// <summary>
        /// 作用对象
        /// </summary> 
        public IInputElement CommandTarget
        {
            get
            {
                // Used only when Command is a RoutedCommand; any other command ignores it, while
                // CommandParameter is passed to both kinds.
                return (IInputElement)GetValue(CCheckBox.CommandTargetProperty);
            }
            set
            {
                SetValue(CCheckBox.CommandTargetProperty, value);
            }
        }

        /// <summary>
        /// Runs each time a template is applied, and the template child is looked up only after the
        /// base call. The template must contain a DockPanel named "dp", because the lookup result
        /// is used without a null check.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            DockPanel dpt = this.GetTemplateChild("dp") as DockPanel;
              
            // A Preview, tunnelling handler on the panel sees the press before any child inside
            // it, so a click on either the box or the text reaches the same toggle.
            dpt.PreviewMouseLeftButtonDown += LblContent_PreviewMouseLeftButtonDown;
            
        }

        /// <summary>
        /// When true, a press does nothing at all: Checked stays unchanged and Command is not run,
        /// so the state can only change from code or bindings. It is a plain CLR property, so it
        /// cannot be bound or styled.
        /// </summary>
        public bool DisableAutoChecked { get; set; }

        /// <summary>
        /// Flips Checked, then runs Command if one is set. It never sets e.Handled, so the press
        /// keeps routing to the panel's children and to other handlers afterwards.
        /// </summary>
        private void LblContent_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
              
            //禁用直接返回
            if (DisableAutoChecked)  return;

            // The toggle comes before the command, so a command that reads Checked, or is bound to
            // it, sees the new value. For example, an unchecked box becomes true here, and then
            // the command executes.
            if (Checked == true)
            {                
                Checked = false;
            }
            else 
            {                
                Checked = true;
            }

            //如果设置命令则执行命令
            ICommand c = this.Command;
            object obj = this.CommandParameter;
            IInputElement element = this.CommandTarget;
            // With no Command the method ends after the toggle. A command whose CanExecute returns
            // false is skipped silently, and the toggle stays in place.
            if (c != null)
            {
                // A RoutedCommand is first checked and raised against CommandTarget, not the
                // focused element. If that check fails, control falls to the plain ICommand check
                // below, which asks again without the target.
                RoutedCommand routed = c as RoutedCommand;
                if (routed != null && routed.CanExecute(obj, element))
                {
                    routed.Execute(obj, element);
                    return;
                }
                else if (c.CanExecute(obj))
                {
                    // Reached by any non-routed command, and by a routed one whose targeted
                    // CanExecute failed but whose untargeted check passes.
                    c.Execute(obj);
                    return;
                }
            }
        }

    }
}
