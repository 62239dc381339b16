/*
 * A window base class that takes its look from a shared style and handles the standard system
 * commands itself. It can also drag the window from anywhere and fit its size to small screens.
 * Dependency properties describe title-bar content for the style to bind to. The constructor wires
 * command bindings plus SizeChanged and Loaded handlers. Loaded attaches the three drag handlers
 * only if DrowMoveEnable is already true, and SizeChanged calls AutoResizeFormSize only while
 * EnableAutoResize is true. During a drag, a press records the pointer, a move with the button
 * held starts DragMove, and the release is swallowed after a drag.
 */
using PelriBex.Navitir.BaseUIV2.Utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace PelriBex.Navitir.BaseUIV2.Controls
{
    public class CustomWindow : Window
    {
        /// <summary>
        /// Pointer position in window coordinates at the last left press; a move away from it
        /// counts as the start of a drag.
        /// </summary>
        private Point _pressedPosition;
        /// <summary>
        /// Set when a move starts DragMove and cleared on the next left release.
        /// </summary>
        private bool _isDragMoved;

        #region 依赖属性

        public static readonly DependencyProperty MenuBackColorProperty;
        public static readonly DependencyProperty TitleVisibilityProperty;
        public static readonly DependencyProperty TitlePanelProperty;
        public static readonly DependencyProperty CloseVisibilityProperty;
        public static readonly DependencyProperty LeftIconVisibilityProperty;
        public static readonly DependencyProperty TitleMarginProperty;

        /// <summary>
        /// Read on each SizeChanged; when true, the window's minimum and actual size follow the
        /// work area.
        /// </summary>
        public bool EnableAutoResize { get; set; }
        /// <summary>
        /// Read only in the Loaded handler, so changing it after the window has loaded neither adds
        /// nor removes the drag handlers.
        /// </summary>
        public bool DrowMoveEnable { get; set; }
        private static readonly int MIN_WIDTH;
        private static readonly int MIN_HEIGHT;
        private static readonly int MIN_HEIGHT_WORKINGAREA;
        private static readonly int MIN_WIDTH_WORKINGAREA;

        #endregion 依赖属性

        static CustomWindow()
        {
            MenuBackColorProperty = DependencyProperty.Register("MenuBackColor", typeof(SolidColorBrush), typeof(CustomWindow),
                new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(0x17, 0x18, 0x19)), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsRender));

            TitleVisibilityProperty = DependencyProperty.Register("TitleVisibility", typeof(Visibility), typeof(CustomWindow),
                new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsRender));

            TitlePanelProperty = DependencyProperty.Register("TitlePanel", typeof(Panel), typeof(CustomWindow),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsRender));

            CloseVisibilityProperty = DependencyProperty.Register("CloseVisibility", typeof(Visibility), typeof(CustomWindow),
                new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsRender));

            LeftIconVisibilityProperty = DependencyProperty.Register("LeftIconVisibility", typeof(Visibility), typeof(CustomWindow),
                new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsRender));

            TitleMarginProperty = DependencyProperty.Register("TitleMargin", typeof(Thickness), typeof(CustomWindow),
                new FrameworkPropertyMetadata(new Thickness(0), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsRender));

            // Sizes in device-independent units: the preferred minimum window size, and the
            // smaller fallback used when the work area is too small for it.
            MIN_WIDTH = 1024;
            MIN_HEIGHT = 768;
            MIN_HEIGHT_WORKINGAREA = 720;
            MIN_WIDTH_WORKINGAREA = 960;

            // Makes the style found under customWindowStyleKey through AppResourceUtil the default
            // Style of every CustomWindow, so a window needs no explicit Style to get this look.
            StyleProperty.OverrideMetadata(typeof(CustomWindow),
                new FrameworkPropertyMetadata(AppResourceUtil.GetResourceKey<Style>("customWindowStyleKey")));
        }

        public CustomWindow()
        {
            this.DefaultStyleKey = typeof(CustomWindow);

            // Routes the standard window commands to this class. Maximize and restore share one
            // CanExecute rule, and minimize has a looser one.
            CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, CloseWindow));
            CommandBindings.Add(new CommandBinding(SystemCommands.MaximizeWindowCommand, MaximizeWindow, CanResizeWindow));
            CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, MinimizeWindow, CanMinimizeWindow));
            CommandBindings.Add(new CommandBinding(SystemCommands.RestoreWindowCommand, RestoreWindow, CanResizeWindow));
            CommandBindings.Add(new CommandBinding(SystemCommands.ShowSystemMenuCommand, ShowSystemMenu));

            this.SizeChanged += new SizeChangedEventHandler(CustomWindow_SizeChanged);
            this.Loaded += new RoutedEventHandler(CustomWindow_Loaded);
        }

        #region 窗体拖动
        private void CustomWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Preview handlers tunnel, so they see mouse input before child controls do, and
            // dragging works over any content.
            if (DrowMoveEnable)
            {
                this.PreviewMouseLeftButtonDown += Window_PreviewMouseLeftButtonDown;
                this.PreviewMouseLeftButtonUp += Window_PreviewMouseLeftButtonUp;
                this.PreviewMouseMove += Window_PreviewMouseMove;
            }
        }

        private void Window_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _pressedPosition = e.GetPosition(this);
        }

        private void Window_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_isDragMoved)
            {
                _isDragMoved = false;
                // Marking the release handled keeps it from reaching the elements under the
                // pointer, so the end of a drag is not taken as a click on them.
                e.Handled = true;
            }
        }

        private void Window_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Only a move with the left button down and the pointer away from its press point
            // starts a drag; DragMove then moves the window until the button is released.
            if (Mouse.LeftButton == MouseButtonState.Pressed && _pressedPosition != e.GetPosition(this))
            {
                _isDragMoved = true;
                DragMove();
            }
        }
        #endregion 窗体拖动

        private void CustomWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.EnableAutoResize)
            {
                this.AutoResizeFormSize();
            }
        }

        #region 依赖属性访问器
        /// <summary>
        /// 菜单背景色，这个是平时菜单的背景色
        /// </summary>
        public SolidColorBrush MenuBackColor
        {
            get { return (SolidColorBrush)GetValue(MenuBackColorProperty); }
            set { SetValue(MenuBackColorProperty, value); }
        }

        /// <summary>
        /// 标题显示，显示左侧图标和标题，和popupPanel
        /// </summary>
        public Visibility TitleVisibility
        {
            get { return (Visibility)GetValue(TitleVisibilityProperty); }
            set { SetValue(TitleVisibilityProperty, value); }
        }

        /// <summary>
        /// 标题弹出panel
        /// </summary>
        public Panel TitlePanel
        {
            get { return (Panel)GetValue(TitlePanelProperty); }
            set { SetValue(TitlePanelProperty, value); }
        }

        /// <summary>
        /// 关闭键是否显示
        /// </summary>
        public Visibility CloseVisibility
        {
            get { return (Visibility)GetValue(CloseVisibilityProperty); }
            set { SetValue(CloseVisibilityProperty, value); }
        }

        public Visibility LeftIconVisibility
        {
            get { return (Visibility)GetValue(LeftIconVisibilityProperty); }
            set { SetValue(LeftIconVisibilityProperty, value); }
        }

        /// <summary>
        /// 标题居中间偏移距离
        /// </summary>
        public Thickness TitleMargin
        {
            get { return (Thickness)GetValue(TitleMarginProperty); }
            set { SetValue(TitleMarginProperty, value); }
        }

        #endregion

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);

            // With SizeToContent on both axes, the window measures again once its content has
            // rendered, so its size reflects the content laid out in that first render.
            if (this.SizeToContent == SizeToContent.WidthAndHeight)
                this.InvalidateMeasure();
        }

        #region system command
        private void CanResizeWindow(object sender, CanExecuteRoutedEventArgs e)
        {
            // Maximize and restore are enabled only for CanResize and CanResizeWithGrip.
            e.CanExecute = (ResizeMode == ResizeMode.CanResize || ResizeMode == ResizeMode.CanResizeWithGrip);
        }

        private void CanMinimizeWindow(object sender, CanExecuteRoutedEventArgs e)
        {
            // Minimize is enabled for every mode except NoResize, so CanMinimize allows it while
            // maximize stays disabled.
            e.CanExecute = (ResizeMode != ResizeMode.NoResize);
        }
        #endregion

        #region 页面关闭

        /// <summary>
        /// Hides Window.Closing; OnClosing raises this event instead of the inherited one whenever
        /// it has subscribers.
        /// </summary>
        public new event System.ComponentModel.CancelEventHandler Closing;

        private void CloseWindow(object sender, ExecutedRoutedEventArgs e)
        {
            this.Close();
        }

        protected virtual void ShutDown(object sender)
        {
            this.Close();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Subscribers get the same CancelEventArgs with a null sender and can set Cancel to
            // keep the window open. base.OnClosing, which raises the inherited Closing event, runs
            // only when there are no subscribers.
            if (Closing != null)
            {
                Closing(null, e);
            }
            else
            {
                base.OnClosing(e);
            }
        }

        #endregion

        #region 窗体最小化、最大化、还原
        private void MaximizeWindow(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MaximizeWindow(this);
        }

        private void MinimizeWindow(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MinimizeWindow(this);
        }

        private void RestoreWindow(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.RestoreWindow(this);
        }
        #endregion

        private void ShowSystemMenu(object sender, ExecutedRoutedEventArgs e)
        {
            // The command source must be a FrameworkElement because its height places the menu;
            // any other source shows no menu.
            var element = e.OriginalSource as FrameworkElement;
            if (element == null)
                return;

            // The menu point starts at the element's bottom-left corner. When the window is not
            // maximized, the window's Left and Top plus its border thickness are added before the
            // point is mapped from the element into window coordinates.
            var point = WindowState == WindowState.Maximized
                ? new Point(0, element.ActualHeight)
                : new Point(Left + this.BorderThickness.Left, element.ActualHeight + Top + this.BorderThickness.Top);
            point = element.TransformToAncestor(this).Transform(point);
            SystemCommands.ShowSystemMenu(this, point);
        }

        #region Method  自适应窗体大小

        protected void AutoResizeFormSize()
        {
            // Only a window in the Normal state is resized; maximized or minimized windows keep
            // their current limits.
            if (this.WindowState == WindowState.Normal)
            {
                // The work-area size is rounded to whole units before comparing.
                int r_width = Convert.ToInt32(SystemParameters.WorkArea.Width);
                int r_height = Convert.ToInt32(SystemParameters.WorkArea.Height);

                // Work areas just under the preferred minimum snap down to the fallback: a 1000 x
                // 740 area becomes 960 x 720, which then passes the next check.
                if (r_width <= MIN_WIDTH && r_width > MIN_WIDTH_WORKINGAREA)
                    r_width = MIN_WIDTH_WORKINGAREA;

                if (r_height <= MIN_HEIGHT && r_height > MIN_HEIGHT_WORKINGAREA)
                    r_height = MIN_HEIGHT_WORKINGAREA;

                // Any work area at most 1024 wide or at most 768 high ends up here, and the window
                // is fixed to that size and centred. For example, 960 x 720 on a 1000 x 740 area
                // gets Left 20 and Top 10. A 1920 x 1040 area takes the else branch and only gets
                // the 1024 x 768 minimum.
                if (r_height <= MIN_HEIGHT_WORKINGAREA || r_width <= MIN_WIDTH_WORKINGAREA)
                {
                    this.MinHeight = r_height;
                    this.MinWidth = r_width;
                    this.Height = r_height;
                    this.Width = r_width;

                    this.Left = (SystemParameters.WorkArea.Width - r_width) / 2;
                    this.Top = (SystemParameters.WorkArea.Height - r_height) / 2;
                }
                else
                {
                    this.MinHeight = MIN_HEIGHT;
                    this.MinWidth = MIN_WIDTH;
                }
            }
        }

        #endregion
    }
}
