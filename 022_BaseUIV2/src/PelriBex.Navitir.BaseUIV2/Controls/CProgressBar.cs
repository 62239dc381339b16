/*
 * A templated progress control that holds its numbers, text visibility, brushes and a width as
 * dependency properties and leaves drawing to whatever style is found for its type. The class
 * stores CurtValue, SumValue and Value but computes none of them from the others, so callers or
 * bindings set each one. When a template is applied it looks up two named parts. Once the inner
 * progress bar has loaded, it copies the control's rendered width into ProcessWidth and sizes the
 * text panel to a fraction of that width.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PelriBex.Navitir.BaseUIV2.Controls
{
    public class CProgressBar : Control
    {
        /// <summary>
        /// 当前值
        /// </summary>
        public static readonly DependencyProperty CurtValueProperty;
        /// <summary>
        /// 结束值
        /// </summary>
        public static readonly DependencyProperty SumValueProperty;
        /// <summary>
        /// 进度值
        /// </summary>
        public static readonly DependencyProperty ValueProperty;
        /// <summary>
        /// 文字是否显示
        /// </summary>
        public static readonly DependencyProperty TextIsVisibleProperty;

        /// <summary>
        /// Progress背景
        /// </summary>
        public static readonly DependencyProperty BackGroundColorProperty;
        /// <summary>
        /// 背景色
        /// </summary>
        public static readonly DependencyProperty BackGroundColorProProperty;

        /// <summary>
        /// 进度宽度
        /// </summary>
        public static readonly DependencyProperty ProcessWidthProperty;

        /// <summary>
        /// Panel named txtCentent in the template. It is assigned in OnApplyTemplate and resized in
        /// PBar_Loaded, so it is null until a template has been applied.
        /// </summary>
        private StackPanel txtCentent;
        /// <summary>
        /// Progress bar named pBar in the template; its Loaded event starts the width sync in
        /// PBar_Loaded.
        /// </summary>
        private ProgressBar pBar;

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static CProgressBar()
        {
            // Every property here binds two-way by default and marks the control for re-render
            // when it changes, so a binding that names no Mode writes changes back to its source.
            CurtValueProperty = DependencyProperty.Register("CurtValue", typeof(int), typeof(CProgressBar), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsRender));
            SumValueProperty = DependencyProperty.Register("SumValue", typeof(int), typeof(CProgressBar), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsRender));
            ValueProperty = DependencyProperty.Register("Value", typeof(int), typeof(CProgressBar), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsRender));
            TextIsVisibleProperty = DependencyProperty.Register("TextIsVisible", typeof(bool), typeof(CProgressBar), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsRender));

            // Both brush properties hold no brush until one is set.
            BackGroundColorProperty = DependencyProperty.Register("BackGroundColor", typeof(SolidColorBrush), typeof(CProgressBar), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsRender));
            BackGroundColorProProperty = DependencyProperty.Register("BackGroundColorPro", typeof(SolidColorBrush), typeof(CProgressBar), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsRender));

            // ProcessWidth starts at 200 and is overwritten with the control's actual width once
            // pBar has loaded.
            ProcessWidthProperty = DependencyProperty.Register("ProcessWidth", typeof(double), typeof(CProgressBar), new FrameworkPropertyMetadata(200D, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsRender));

            // Points default style lookup at this type, so a style keyed by typeof(CProgressBar)
            // in a theme dictionary supplies the template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CProgressBar), new FrameworkPropertyMetadata(typeof(CProgressBar)));
        }

        #region 属性
        //当前值
        public int CurtValue
        {
            get { return (int)GetValue(CurtValueProperty); }
            set { SetValue(CurtValueProperty, value); }
        }

        //结束值
        public int SumValue
        {
            get { return (int)GetValue(SumValueProperty); }
            set { SetValue(SumValueProperty, value); }
        }

        // 百分比
        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// 文字是否显示
        /// </summary>
        public bool TextIsVisible
        {
            get { return (bool)GetValue(TextIsVisibleProperty); }
            set { SetValue(TextIsVisibleProperty, value); }
        }

        // 进度馆的背景色
        public SolidColorBrush BackGroundColor
        {
            get { return (SolidColorBrush)GetValue(BackGroundColorProperty); }
            set { SetValue(BackGroundColorProperty, value); }
        }

        // 进度的背景色
        public SolidColorBrush BackGroundColorPro
        {
            get { return (SolidColorBrush)GetValue(BackGroundColorProProperty); }
            set { SetValue(BackGroundColorProProperty, value); }
        }

        /// <summary>
        ///  进度宽度
        /// </summary>
        public double ProcessWidth
        {
            get { return (double)GetValue(ProcessWidthProperty); }
            set { SetValue(ProcessWidthProperty, value); }
        }

        #endregion

        /// <summary>
        /// 应用模板
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as casts yield null when a part is missing or of another type. The next
            // statement dereferences pBar, so the template must contain a ProgressBar named pBar.
            txtCentent = this.GetTemplateChild("txtCentent") as StackPanel;
            pBar = this.GetTemplateChild("pBar") as ProgressBar;

            pBar.Loaded += new RoutedEventHandler(this.PBar_Loaded);
        }
        #region 事件

        /// <summary>
        /// 组件加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PBar_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs once pBar is in the visual tree, when ActualWidth is known. The width is fed
            // back through ProcessWidth, which, being two-way, also updates a bound source.
            this.ProcessWidth = this.ActualWidth;
            // The text panel takes 40% of the control's width, so a control rendered 300 wide
            // gives a 120-wide panel. The check skips assigning a width that is already equal.
            double txtWidth = this.ActualWidth * 0.4;
            if (this.txtCentent.Width != txtWidth)
            {
                this.txtCentent.Width = txtWidth;
            }
        }

        #endregion
    }
}
