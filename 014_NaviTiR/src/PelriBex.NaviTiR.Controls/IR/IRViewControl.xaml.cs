/*
 * Displays a thermal image with markers and a temperature palette, and turns mouse input on the
 * image into marker selection, dragging and routed events that carry image coordinates. A host
 * pushes data in through SetIRInfo, SetPalette, SetMarkers and SetSelectMarker, then calls
 * RefreshView, which copies the stored image, markers and selection into pbIRImage and lays it
 * out. Each mouse handler converts the pointer position with ZoomOffset from the displayed size to
 * image pixels, hit-tests markers through imageGeneration, and raises MarkerSelected, MarkerMoved,
 * RightMouseClicked or MouseMoved. A drag spans three handlers: MouseDown calls SetTracker(true),
 * MouseMove calls MoveMarker, and MouseUp calls ResetTracker, all on the same imageGeneration
 * object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using PelriBex.NaviTiR.Controls.IR.Model;
using System.Drawing;
using PelriBex.NaviTiR.Controls.IR;
using System.Windows.Threading;
using PelriBex.Navitir.Controller.VO.IR;
using NORVAVAN.PdmIR.Application.Localization;
using PelriBex.Utils.IR;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace PelriBex.NaviTiR.Controls.IR
{
    /// <summary>
    /// IRViewControl.xaml 的交互逻辑
    /// </summary>
    public partial class IRViewControl : UserControl, PelriBex.Navitir.Controller.ViewModel.IR.IIRViewControlViewModel
    {
        /// <summary>
        /// Set by SetIRInfo and cleared by Clear; while false, every mouse handler does nothing
        /// except the focus call in MouseDown.
        /// </summary>
        private bool isOpened = false;
        const float celsiusZero = 273.15f;//开氏温标
        #region 属性
        /// <summary>
        /// Marker list handed to pbIRImage and imageGeneration; SetMarkers replaces the reference,
        /// so the caller's own list object is used, not a copy.
        /// </summary>
        private List<Marker> markers = new List<Marker>();
        /// <summary>
        /// 设置是否只读，启用该状态后，不能绘制和移动对象
        /// </summary>
        private bool readOnly = true;

        /// <summary>
        /// Selection passed to pbIRImage by RefreshView; it is separate from the SelectMarker
        /// dependency property, which serves bindings, so a handler that changes the selection has
        /// to update both.
        /// </summary>
        private Marker selectMarker;
        /// <summary>
        /// 当前被选中的Marker
        /// </summary>
        public Marker SelectMarker
        {
            get { return GetValue(SelectMarkerProperty) as Marker; }
            set { SetValue(SelectMarkerProperty, value); }
        }

        /// <summary>
        /// 鼠标的当前坐标(已经转换为红外图像坐标)
        /// </summary>
        public Point? MousePoint
        {
            // Null until the first mouse move over an opened, editable image.
            get { return GetValue(MousePointProperty) as Point?; }
            set { SetValue(MousePointProperty, value); }
        }
        #endregion

        #region 
        /// <summary>
        /// Registered as bubbling, so handlers on ancestor elements also receive it; the moved
        /// Marker travels as the source of the RoutedEventArgs.
        /// </summary>
        public static readonly RoutedEvent MarkerMovedEvent = EventManager.RegisterRoutedEvent(
                  "MarkerMoved", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(IRViewControl));  //事件注册 
        /// <summary>
        /// 当移动Marker的时候引发，事件参数为Marker对象
        /// </summary>
        public event RoutedEventHandler MarkerMoved
        {
            add { this.AddHandler(MarkerMovedEvent, value); }    //添加用户自定义事件  
            remove { this.RemoveHandler(MarkerMovedEvent, value); }  //移除用户自定义事件  
        }

        public static readonly RoutedEvent MarkerSelectedEvent = EventManager.RegisterRoutedEvent(
                  "MarkerSelected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(IRViewControl));  //事件注册 
        /// <summary>
        /// 选中Marker的时候引发，事件参数为选中的Marker对象
        /// </summary>
        public event RoutedEventHandler MarkerSelected
        {
            add { this.AddHandler(MarkerSelectedEvent, value); }    //添加用户自定义事件  
            remove { this.RemoveHandler(MarkerSelectedEvent, value); }  //移除用户自定义事件  
        }

        /// <summary>
        /// The source passed with this event is the clicked point already converted to image
        /// pixels, not control coordinates.
        /// </summary>
        public static readonly RoutedEvent RightMouseClickEvent = EventManager.RegisterRoutedEvent(
                 "RightMouseClicked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(IRViewControl));  //事件注册 
        /// <summary>
        /// 鼠标右键按下时引发，事件参数为按下时的图像坐标
        /// </summary>
        public event RoutedEventHandler RightMouseClicked
        {
            add { this.AddHandler(RightMouseClickEvent, value); }    //添加用户自定义事件  
            remove { this.RemoveHandler(RightMouseClickEvent, value); }  //移除用户自定义事件  
        }

        /// <summary>
        /// Raised only when an image is opened and readOnly is false; the source is MousePoint in
        /// image pixels.
        /// </summary>
        public static readonly RoutedEvent MouseMovedEvent = EventManager.RegisterRoutedEvent(
                "MouseMoved", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(IRViewControl));  //事件注册 
        /// <summary>
        /// 鼠标发生移动时引发，事件参数为鼠标当前所在的图像坐标
        /// </summary>
        public event RoutedEventHandler MouseMoved
        {
            add { this.AddHandler(MouseMovedEvent, value); }    //添加用户自定义事件  
            remove { this.RemoveHandler(MouseMovedEvent, value); }  //移除用户自定义事件  
        }

        #endregion

        /// <summary>
        /// Shared helper for hit-testing, palette rendering and dragging; its SetTracker,
        /// MoveMarker and ResetTracker calls span one drag across three mouse handlers.
        /// </summary>
        ImageGeneration imageGeneration = new ImageGeneration();

        /// <summary>
        /// AffectsRender with BindsTwoWayByDefault lets a bound view model both see selections made
        /// by mouse and push its own; setting this property does not change the selectMarker field.
        /// </summary>
        public static readonly DependencyProperty SelectMarkerProperty =
         DependencyProperty.Register("SelectMarker",
                                        typeof(Marker),
                                        typeof(IRViewControl),
                                        new FrameworkPropertyMetadata(
                                            null,
                                            FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
                                            );

        public static readonly DependencyProperty MousePointProperty =
            DependencyProperty.Register("MousePoint",
                                           typeof(Point?),
                                           typeof(IRViewControl),
                                           new FrameworkPropertyMetadata(
                                               null,
                                               FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
                                               );


        /// <summary>
        /// Mouse handlers are attached to pbIRImage rather than the whole control, so clicks on the
        /// palette labels or the margins are not handled.
        /// </summary>
        public IRViewControl()
        {
            InitializeComponent();
            pbIRImage.MouseLeftButtonDown += PbIRImage_MouseDown;
            pbIRImage.MouseMove += PbIRImage_MouseMove;
            pbIRImage.MouseLeftButtonUp += PbIRImage_MouseUp;
            pbIRImage.MouseRightButtonDown += PbIRImage_MouseRightButtonDown;
            this.SizeChanged += IRViewControl_SizeChanged;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
      


        #region IRViewControl的接口方法
        /// <summary>
        /// 设置初始化可绘制状态
        /// </summary>
        /// <param name="value">true只读状态且不允许编辑,false允许编辑</param>
        public void SetReadOnly(bool value)
        {
            // readOnly gates only PbIRImage_MouseMove; clicks still select markers and raise
            // events while it is true.
            readOnly = value;
        }

        private Size irSize;
        private BitmapSource irImage;
        /// <summary>
        /// 要显示的图像信息
        /// </summary>
        /// <param name="image"></param>
        public void SetIRInfo(System.Drawing.Image image)
        {
            // irSize is the source size in pixels used by ZoomOffset and LayoutView; callers must
            // pass a Bitmap, as the cast throws otherwise, and nothing is redrawn until
            // RefreshView.
            irSize = new Size(image.Width, image.Height);
            irImage = BitmapToBitmapSource((Bitmap)image);
            isOpened = true;
        }
        /// <summary>
        /// 设置色板信息
        /// </summary>
        /// <param name="paletteData">温度色板信息</param>
        public void SetPalette(PaletteDataVO paletteData)
        {
            // Palette limits arrive in kelvin and are shown in the unit of the current
            // localization's converter; "#0.0" keeps one decimal, so 27.04 becomes 27.0.
            TemperatureConverter temperatureConvirter = LocalizationManager.GetInstance().CurrentTemperatureConverter;
            string currentTemperatureUnit = temperatureConvirter.GetTemperatureUnit();
            lbMax.Text = temperatureConvirter.KelvinToLocal(paletteData.Max).ToString("#0.0") + " " + currentTemperatureUnit;//添加单位
            lbMin.Text = temperatureConvirter.KelvinToLocal(paletteData.Min).ToString("#0.0") + " " + currentTemperatureUnit;//添加单位
            // The palette bitmap is built at pbPallete's explicit size; while Width or Height is
            // NaN or zero the checks fail and the old Source stays. LayoutView sets its Height to
            // the image height, so calling this after a layout matches the image.
            if (pbPallete.Width > 0 && pbPallete.Height > 0)
            {
                pbPallete.Source = BitmapToBitmapSource((Bitmap)imageGeneration.BuildPaletteImage(paletteData.PaletteImage, (int)pbPallete.Width, (int)pbPallete.Height));
            }
        }
        /// <summary>
        /// 设置标记
        /// </summary>
        /// <param name="markerList"></param>
        public void SetMarkers(List<Marker> markerList)
        {
            this.markers = markerList;
        }

        public void SetSelectMarker(string name)
        {
            // Find returns the first marker with that name, or null when none matches; only the
            // field changes, so the SelectMarker property and the drawn selection stay as they
            // were until RefreshView.
            this.selectMarker = this.markers.Find(p => (p.Name == name));
        }

        /// <summary>
        /// 设置色板是否显示
        /// </summary>
        /// <param name="isShow">是否显示</param>
        public void SetPalleteVisible(bool isShow)
        {
            // All three palette parts are shown or collapsed together, handed to
            // Execute.OnUIThread as a single delegate.
            Execute.OnUIThread(() =>
            {
                if (isShow)
                {
                    lbMax.Visibility = System.Windows.Visibility.Visible;
                    lbMin.Visibility = System.Windows.Visibility.Visible;
                    pbPallete.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    lbMax.Visibility = System.Windows.Visibility.Collapsed;
                    lbMin.Visibility = System.Windows.Visibility.Collapsed;
                    pbPallete.Visibility = System.Windows.Visibility.Collapsed;
                }
            });
        }

        public void RefreshView()
        {
            // Must follow SetIRInfo because irImage.PixelWidth is read; this ScaleX from the
            // current display width is replaced by LayoutView whenever both sizes are known.
            pbIRImage.ScaleX = (float)pbIRImage.Width / irImage.PixelWidth;
            pbIRImage.ThermalImage = irImage;
            pbIRImage.Markers = this.markers;
            pbIRImage.SelectMarker = this.selectMarker;
            // Forces a redraw with the new image, markers and selection even when the layout does
            // not change.
            pbIRImage.InvalidateVisual();
            LayoutView();
        }

        public System.Collections.Generic.List<Marker> GetMarkers()
        {
            // Returns the same list object the control uses, not a copy.
            return markers;
        }

        public void Clear()
        {
            // Resets the stored state so the mouse handlers stop; pbIRImage keeps whatever it last
            // received.
            isOpened = false;
            irSize = Size.Empty;
            irImage = null;
            markers = new System.Collections.Generic.List<Marker>();
            selectMarker = null;
        }
        #endregion


        #region 

        private void PbIRImage_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (isOpened)
            {
                // Converts the click from control units to image pixels using the displayed size
                // and the source image size.
                ZoomOffset zoomOffset = new ZoomOffset(new Size(pbIRImage.Width, pbIRImage.Height), this.irSize);
                Point p = zoomOffset.LogicalToImage(e.GetPosition(pbIRImage));


                Cursor outCursor;
                // InMarker both hit-tests and picks the cursor for the hit region; a miss returns
                // null, which also clears the SelectMarker property.
                Marker marker = imageGeneration.InMarker(p, this.markers, out outCursor);
                this.SelectMarker = marker;
                this.Cursor = outCursor;
                if (marker != null)
                {
                    // Starts the drag that MoveMarker continues in PbIRImage_MouseMove until
                    // MouseUp calls ResetTracker; only done when a marker was hit.
                    imageGeneration.SetTracker(true);
                    // Updates the field as well as the property so RefreshView hands the new
                    // selection to pbIRImage.
                    this.SetSelectMarker(marker.Name);
                    this.RefreshView();

                    //引发一个事件(事件参数为Marker对象)
                    this.RaiseEvent(new RoutedEventArgs(MarkerSelectedEvent, marker));
                }
            }
            // Focus is taken even when no image is open.
            pbIRImage.Focus();
        }

        private void PbIRImage_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (isOpened)
            {
                ZoomOffset zoomOffset = new ZoomOffset(new Size(pbIRImage.Width, pbIRImage.Height), this.irSize);
                Point p = zoomOffset.LogicalToImage(e.GetPosition(pbIRImage));


                Cursor outCursor;
                Marker marker = imageGeneration.InMarker(p, this.markers, out outCursor);
                this.SelectMarker = marker;
                // Unlike the left button, both selection stores are set directly and a miss also
                // clears the drawn selection; the view refreshes before the event is raised.
                this.selectMarker = marker;
                this.RefreshView();
                // Carries the image-pixel point, so handlers can act on empty areas as well as on
                // the marker now held in SelectMarker.
                this.RaiseEvent(new RoutedEventArgs(RightMouseClickEvent, p));
            }
        }

        //移动marker
        private void PbIRImage_MouseMove(object sender, MouseEventArgs e)
        {
            // With readOnly at its default of true nothing here runs, so neither dragging nor
            // MouseMoved happens until SetReadOnly(false).
            if (isOpened && (!readOnly))
            {
                ZoomOffset zoomOffset = new ZoomOffset(new Size(pbIRImage.Width, pbIRImage.Height), this.irSize);
                Point p = zoomOffset.LogicalToImage(e.GetPosition(pbIRImage));
                this.MousePoint = p;

                // Returns the marker being dragged, or null when no drag is under way.
                Marker moveMarker = imageGeneration.MoveMarker(p, this.markers, this.irSize);

                if (moveMarker != null)
                {
                    // Only a redraw is done during a drag, so the layout and scale stay unchanged.
                    pbIRImage.InvalidateVisual();

                    this.SelectMarker = moveMarker;
                    //引发一个事件(事件参数为Marker对象)
                    this.RaiseEvent(new RoutedEventArgs(MarkerMovedEvent, moveMarker));
                }
                else//修改鼠标形状
                {
                    Cursor outCursor;

                    // When nothing is dragged the hit test is used only for its cursor, giving
                    // hover feedback over markers.
                    imageGeneration.InMarker(p, this.markers, out outCursor);
                    this.Cursor = outCursor;
                }

                // Raised on every move in both branches.
                this.RaiseEvent(new RoutedEventArgs(MouseMovedEvent, this.MousePoint));

            }
        }

        private void PbIRImage_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Ends any drag; runs even when no image is open or the control is read-only.
            imageGeneration.ResetTracker();
        }



        #endregion


        /// <summary>
        /// Copies the locked GDI+ pixel buffer into a new WPF BitmapSource, keeping the source DPI;
        /// the bytes are read as 32-bit premultiplied BGRA, and the buffer length is stride times
        /// height, e.g. a 320x240 image at 4 bytes per pixel gives a stride of 1280 and 1280 * 240
        /// bytes.
        /// </summary>
        private BitmapSource BitmapToBitmapSource(Bitmap source)
        {
            System.Drawing.Imaging.BitmapData data = source.LockBits(
                                      new System.Drawing.Rectangle(0, 0, source.Width, source.Height),
                                      System.Drawing.Imaging.ImageLockMode.ReadOnly,
                                      source.PixelFormat);


            System.Windows.Media.Imaging.BitmapSource res = System.Windows.Media.Imaging.BitmapSource.Create(
                        data.Width,
                        data.Height,
                        source.HorizontalResolution,
                        source.VerticalResolution,
                        System.Windows.Media.PixelFormats.Pbgra32,
                        null,
                        data.Scan0,
                        data.Stride * data.Height,
                        data.Stride
                        );

            // BitmapSource.Create copies the pixels, so the bitmap can be unlocked before the
            // result is used.
            source.UnlockBits(data);
            return res;
        }

        #region 布局视图

        private void IRViewControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Before SetIRInfo there is nothing to lay out.
            if (this.irImage != null)
            {
                this.LayoutView();
            }
        }

        private void LayoutView()
        {
            // Skips layout until both the image and the control have a size, which keeps the
            // ratios below from dividing by zero.
            if (irSize.Width != 0 && irSize.Height != 0 && this.ActualWidth > 0 && this.ActualHeight > 0)
            {
                // Reserves 30 above and 30 below the image, and 60 across both sides together.
                int top = 30;
                int bottom = 30;
                int leftRight = 60;
                int canvasWidth = (int)this.ActualWidth - leftRight;
                int canvasHeight = (int)this.ActualHeight - top - bottom;
                double srcWidth = irSize.Width;
                double srcHeight = irSize.Height;
                float r1 = (float)canvasWidth / (float)srcWidth;
                float r2 = (float)canvasHeight / (float)srcHeight;
                // Takes the smaller ratio so the whole image fits; e.g. a 700x560 control with a
                // 320x240 image gives a 640x500 canvas, r1 = 2.0 and r2 ≈ 2.08, so r = 2.
                float r = r1;
                if (r1 > r2)
                {
                    r = r2;
                }
                int cw = (int)(r * srcWidth);
                int ch = (int)(r * srcHeight);

                // Centres the image: continuing the example, cw = 640 and ch = 480, so left = 0
                // and topOff = 10.
                int left = (canvasWidth - cw) / 2;
                int topOff = (canvasHeight - ch) / 2;

                this.pbIRImage.ScaleX = r;
                this.pbIRImage.Margin = new System.Windows.Thickness(left, topOff, left, topOff);
                this.pbIRImage.Width = cw;
                this.pbIRImage.Height = ch;
                // The palette height follows the image height so the two line up; the palette
                // width is left unchanged.
                this.pbPallete.Height = ch;
            }
        }

        #endregion
    }
}
