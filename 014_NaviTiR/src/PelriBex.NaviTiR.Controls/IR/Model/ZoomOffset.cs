/*
 * Fits an image of size IRSize inside a display rectangle, keeping its aspect ratio and centring
 * it, then maps points between image and display coordinates. The constructor computes Zoom and
 * Offset once, and both conversions read them; they are not recomputed unless CalculateZoomOffset
 * is called again.
 */
using System.Windows;


namespace PelriBex.NaviTiR.Controls.IR.Model
{
    public class ZoomOffset
    {
        public ZoomOffset(Size rectangle, Size IRSize)
        {
            Rectangle=rectangle;
            thermalSize=IRSize;
            CalculateZoomOffset();
        }

        double Zoom
        {
            get;set;
        }

        Point Offset
        {
            get;set;
        }

        Size Rectangle
        {
            get;set;
        }

        Size thermalSize
        {
            get;set;
        }

        public Point ImageToLogical(Point point)
        {
            point.X=(int)(point.X*Zoom+Offset.X);
            point.Y=(int)(point.Y*Zoom+Offset.Y);
            return point;
        }

        public Point LogicalToImage(Point point)
        {
            // Reverses ImageToLogical and rounds to the nearest pixel: with Zoom 2 and Offset.X
            // 40, display X 101 gives (61/2+0.5) = 31.
            point.X=(int)((point.X-Offset.X)/Zoom+0.5);
            point.Y=(int)((point.Y-Offset.Y)/Zoom+0.5);
            return point;
        }

        /// <summary>
        /// 计算偏移和缩放比
        /// </summary>
        public void CalculateZoomOffset()
        {
            var rectangle=Rectangle;
            var rectangleRatio=(double)rectangle.Width/rectangle.Height;
            var imageRatio=(double)thermalSize.Width/thermalSize.Height;
            // A wider rectangle lets height set the scale: 800x400 with 320x240 gives Zoom ≈1.667
            // and Offset.X (800-533.3)/2+0.5, truncated to 133.
            if(rectangleRatio>imageRatio)
            {
                Zoom=(double)rectangle.Height/thermalSize.Height;
                Offset=new Point((int)((Rectangle.Width-thermalSize.Width*Zoom)/2+0.5),0);
            }
            else
            {
                Zoom=(double)rectangle.Width/thermalSize.Width;
                Offset=new Point(0,(int)((Rectangle.Height-thermalSize.Height*Zoom)/2+0.5));
            }
        }
    }
}
