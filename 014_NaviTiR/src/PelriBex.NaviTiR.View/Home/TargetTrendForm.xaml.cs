/*
 * Trend window that binds a TargetTrendViewModel and hands it SaveImage, so the view model can
 * export the gdContent grid as a PNG without handling WPF imaging types itself.
 */
using PelriBex.Navitir.Controller.Main;
using PelriBex.NaviTiR.ViewModel.Home;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PelriBex.NaviTiR.View.Home
{
    /// <summary>
    /// TargetTrendForm.xaml 的交互逻辑
    /// </summary>
    public partial class TargetTrendForm : BaseCustomWindow
    {
        public TargetTrendForm(TargetController controller)
        {
            InitializeComponent();
            DataContext = new TargetTrendViewModel(controller, this, SaveImage);
        }

        /// <summary>
        /// 将统计内容保存为图片
        /// </summary>
        private void SaveImage(string fileName)
        {
            // Width and height are truncated to whole pixels at 96 DPI, so a grid of 300.7 by
            // 200.2 gives a 300 by 200 bitmap.
            var bmp = new RenderTargetBitmap((int)gdContent.ActualWidth, (int)gdContent.ActualHeight, 96, 96, PixelFormats.Pbgra32);
            bmp.Render(gdContent);
            var png = new PngBitmapEncoder();
            png.Frames.Add(BitmapFrame.Create(bmp));
            // FileMode.Create overwrites any existing file with the same name.
            using (var stream = new FileStream(fileName, FileMode.Create))
            {
                png.Save(stream);
            }
        }
    }
}
