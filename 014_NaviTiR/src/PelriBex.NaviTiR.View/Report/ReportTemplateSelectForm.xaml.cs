/*
 * Report template picker window that shows template images in the panel flpTemplateImage and sizes
 * that panel against the grid gd. SetImageList, Enlarge and Narrow are the public entry points,
 * and the ReportTemplateSelectViewModel is built with this window as its notice target. The panel
 * starts at half the grid width. After images have been loaded, window resizes keep the panel's
 * share of the grid instead.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using PelriBex.Navitir.Controller.Report;
using PelriBex.NaviTiR.ViewModel.Report;
using PelriBex.NaviTiR.ViewModel.Report.Notice;

namespace PelriBex.NaviTiR.View.Report
{
    /// <summary>
    /// ReportTemplateSelectForm.xaml 的交互逻辑
    /// </summary>
    public partial class ReportTemplateSelectForm : BaseCustomWindow, IReportTemplateSelectNotice
    {
        private Size imageSize;
        double pageImageScale = 100;
        /// <summary>
        /// True until SetImageList first runs; it decides how BaseWindow_SizeChanged sizes the
        /// panel.
        /// </summary>
        bool isFirst = true;
        public ReportTemplateSelectForm(ReportTemplateViewController controller)
        {
            InitializeComponent();

            this.EnableAutoResize = true;
            this.DataContext = new ReportTemplateSelectViewModel(controller, this);
        }

        /// <summary>
        /// Replaces every image in the panel and resets the panel to half the grid width. Each path
        /// becomes a BitmapImage through a relative-or-absolute Uri, shown stretched to fill, with
        /// a margin of 5 on the left, top and right.
        /// </summary>
        public void SetImageList(List<string> reportTemplateImages)
        {
            isFirst = false;
            double _height = 0;
            flpTemplateImage.Children.Clear();
            flpTemplateImage.Width = gd.ActualWidth *0.5;
            
            foreach (var img in reportTemplateImages)
            {
                var image = new BitmapImage(new Uri(img, UriKind.RelativeOrAbsolute));
                var image2 = new Image();
                image2.Source = image;
                _height += image.Height + 5;
                image2.Stretch = Stretch.Fill;
                image2.Margin = new Thickness(5, 5, 5, 0);
                flpTemplateImage.Children.Add(image2);
            }
        }

        private void ResizeTemplate()
        {
            if (imageSize.Width == 0 || imageSize.Height == 0)
            {
                return;
            }

            double width = (flpTemplateImage.ActualWidth - flpTemplateImage.Margin.Left * 2) - 18; //滚动条宽度18
            
            double height = (flpTemplateImage.ActualHeight * this.pageImageScale / 100);
            var scale = (float)imageSize.Width / (float)width;

            for (int i = 0; i < flpTemplateImage.Children.Count; i++)
            {
                Image img = flpTemplateImage.Children[i] as Image;
                img.Width = width;
                img.Height = height;
                img.Stretch = Stretch.UniformToFill;
            }
        }

        /// <summary>
        /// Before any images are loaded the panel stays at half the grid. After that it keeps its
        /// ratio to the grid, applied to the new window width: a 400 wide panel in an 800 wide grid
        /// becomes 500 when the window becomes 1000 wide.
        /// </summary>
        private void BaseWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.isFirst == true)
            {
                flpTemplateImage.Width = gd.ActualWidth * 0.5;
            }
            else
            {
                flpTemplateImage.Width = flpTemplateImage.ActualWidth / gd.ActualWidth * e.NewSize.Width;
            }
        }


        /// <summary>
        /// 放大
        /// </summary>
        public void Enlarge()
        {
            // Grows the panel by 10% up to the grid width: 600 in an 800 grid becomes 660, and 750
            // would give 825, capped to 800. Each image then takes the panel's Width and Height.
            double _width = flpTemplateImage.ActualWidth * 1.1;
            if (_width > this.gd.ActualWidth)
            {
                _width = this.gd.ActualWidth;
            }

            flpTemplateImage.Width = _width;

            for (int i = 0; i < flpTemplateImage.Children.Count; i++)
            {
                Image img = flpTemplateImage.Children[i] as Image;
                img.Width = flpTemplateImage.Width;
                img.Height = flpTemplateImage.Height;
            }
        }


        /// <summary>
        /// 缩小
        /// </summary>
        public void Narrow()
        {
            // Shrinks the panel by 10% down to a floor of 20% of the grid: with an 800 grid the
            // floor is 160, so 170 becomes 160 instead of 153. Each image then takes the panel's
            // Width and Height.
            double _width = flpTemplateImage.ActualWidth * 0.9;
            if (_width < this.gd.ActualWidth*0.2)
            {
                _width = this.gd.ActualWidth * 0.2; ;
            }

            flpTemplateImage.Width = _width;

            for (int i = 0; i < flpTemplateImage.Children.Count; i++)
            {
                Image img = flpTemplateImage.Children[i] as Image;
                img.Width = flpTemplateImage.Width;
                img.Height = flpTemplateImage.Height;
            }
        }
    }
}
