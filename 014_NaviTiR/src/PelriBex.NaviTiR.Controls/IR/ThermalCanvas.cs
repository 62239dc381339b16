/*
 * Paints a thermal image and its rectangle markers in WPF's OnRender. The image fills the explicit
 * Width × Height, and everything is clipped to that area. Marker coordinates are multiplied by
 * ScaleX on both axes. The marker whose name equals SelectMarker's also gets bracket handles at
 * its corners and edge midpoints, at the same eight spots and 6-unit size as the hit squares in
 * ImageGeneration. All state comes in through plain properties, which do not trigger a repaint by
 * themselves.
 */
using PelriBex.Navitir.Controller.VO.IR;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PelriBex.NaviTiR.Controls.IR
{
    public class ThermalCanvas : Canvas
    {
        public ImageSource ThermalImage { get; set; }
        public List<Marker> Markers { get; set; }
        public Marker SelectMarker { get; set; }
        /// <summary>
        /// A single factor for both axes, turning marker pixel coordinates into canvas units.
        /// </summary>
        public double ScaleX { get; set; }
        /// <summary>
        /// The two pens are used as a pair: a 1-unit white line and a 3-unit grey stroke with alpha
        /// 50 of 255.
        /// </summary>
        private Pen penLine = new Pen(Brushes.White, 1);
        private Pen penLineBorder = new Pen(new SolidColorBrush(Color.FromArgb(50, 68, 68, 68)), 3);
        public ThermalCanvas()
        {
            // Lets the canvas take keyboard focus.
            Focusable = true;
        }
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            // The explicit Width and Height, not the laid-out size, set both the image rectangle
            // and the clip.
            Rect sourceRect = new Rect(0, 0, Width, Height);
            Geometry rectGeometry = new RectangleGeometry(sourceRect);
            // The clip stops markers and labels scaled beyond the image from drawing outside it;
            // the Pop below must pair with this PushClip.
            dc.PushClip(rectGeometry);
            dc.DrawImage(ThermalImage, sourceRect);
            DrawMarkers(dc, Markers, SelectMarker);
            dc.Pop();
        }
        /// <summary>
        /// Draws nothing for a null list and skips every marker whose Type is not Rectangle.
        /// Selection is decided by comparing names.
        /// </summary>
        private void DrawMarkers(DrawingContext graphics, List<Marker> markers, Marker selectMarker)
        {
            if (markers != null)
            {
                foreach (Marker marker in markers)
                {
                    if (marker.Type == MarkerType.Rectangle)
                    {
                        if (selectMarker?.Name == marker.Name)
                        {
                            DrawRectangle(marker as MarkerRectangle, graphics, true);
                        }
                        else
                        {
                            DrawRectangle(marker as MarkerRectangle, graphics, false);
                        }
                    }
                }

            }
        }
        private void DrawRectangle(MarkerRectangle rectangle, DrawingContext dc, bool selected)
        {
            Rect rect = new System.Windows.Rect(rectangle.Rectangle.X, rectangle.Rectangle.Y, rectangle.Rectangle.Width, rectangle.Rectangle.Height);
            // Each coordinate is scaled by ScaleX and rounded by Convert.ToInt32, which rounds
            // halves to the even integer: X 5 with ScaleX 2.5 gives 12.5, drawn at 12, while X 15
            // gives 37.5, drawn at 38.
            Rect drawRect = new Rect(Convert.ToInt32(rect.X * ScaleX), Convert.ToInt32(rect.Y * ScaleX), Convert.ToInt32(rect.Width * ScaleX),
                Convert.ToInt32(rect.Height * ScaleX));

            // The wide translucent stroke goes down first, and the thin white line is drawn over
            // its centre.
            dc.DrawRectangle(null, penLineBorder, drawRect);
            dc.DrawRectangle(null, penLine, drawRect);

            // Handles are drawn before the label, so the name sits on top of them.
            if (selected)
            {
                DrawRectangleSelection(drawRect, dc);
            }

            // The label starts 5 units right of and below the scaled top-left corner.
            double textX = drawRect.Location.X + 5;
            double textY = drawRect.Location.Y + 5;

            // The name is drawn twice at the same spot in 16-unit type: first bold in translucent
            // grey, then regular in white over it.
            FormattedText drawFillText = new FormattedText(rectangle.Name, new System.Globalization.CultureInfo("zh-CN"), FlowDirection.LeftToRight,
           new Typeface(new FontFamily(), FontStyles.Normal, FontWeights.Bold, new FontStretch()),
            16, new SolidColorBrush(Color.FromArgb(100, 68, 68, 68)));
            dc.DrawText(drawFillText, new Point(textX, textY));

            FormattedText drawText = new FormattedText(rectangle.Name, new System.Globalization.CultureInfo("zh-CN"), FlowDirection.LeftToRight,
                       new Typeface(new FontFamily(), FontStyles.Normal, FontWeights.Normal, new FontStretch()),
                        16, Brushes.White);
            dc.DrawText(drawText, new Point(textX, textY));

        }
        /// <summary>
        /// Draws two sides of a 6-unit square around each of the eight handle points. Corners get
        /// the two sides facing away from the rectangle, the top and bottom midpoints get the top
        /// and bottom sides, and the left and right midpoints get the left and right sides. Each
        /// side is drawn white first, then with the translucent border pen over it. Positions are
        /// in scaled canvas units.
        /// </summary>
        private void DrawRectangleSelection(Rect rect, DrawingContext dc)
        {
            //top left 
            var draw = PadHitArea(new Point(rect.Location.X, rect.Location.Y));
            dc.DrawLine(penLine, draw.Location, new Point(draw.X + draw.Width, draw.Y));
            dc.DrawLine(penLine, draw.Location, new Point(draw.X, draw.Y + draw.Height));
            dc.DrawLine(penLineBorder, draw.Location, new Point(draw.X + draw.Width, draw.Y));
            dc.DrawLine(penLineBorder, draw.Location, new Point(draw.X, draw.Y + draw.Height));

            //top middle
            draw = PadHitArea(new Point(rect.Location.X + rect.Width / 2, rect.Location.Y));
            dc.DrawLine(penLine, draw.Location, new Point(draw.X + draw.Width, draw.Y));
            dc.DrawLine(penLine, new Point(draw.Location.X, draw.Y + draw.Height), new Point(draw.X + draw.Width, draw.Y + draw.Height));
            dc.DrawLine(penLineBorder, draw.Location, new Point(draw.X + draw.Width, draw.Y));
            dc.DrawLine(penLineBorder, new Point(draw.Location.X, draw.Y + draw.Height), new Point(draw.X + draw.Width, draw.Y + draw.Height));


            //top right
            draw = PadHitArea(new Point(rect.Location.X + rect.Width, rect.Location.Y));
            dc.DrawLine(penLine, draw.Location, new Point(draw.X + draw.Width, draw.Y));
            dc.DrawLine(penLine, new Point(draw.X + draw.Width, draw.Y), new Point(draw.X + draw.Width, draw.Y + draw.Height));
            dc.DrawLine(penLineBorder, draw.Location, new Point(draw.X + draw.Width, draw.Y));
            dc.DrawLine(penLineBorder, new Point(draw.X + draw.Width, draw.Y), new Point(draw.X + draw.Width, draw.Y + draw.Height));

            //middle right
            draw = PadHitArea(new Point(rect.Location.X + rect.Width, rect.Location.Y + rect.Height / 2));
            dc.DrawLine(penLine, draw.Location, new Point(draw.X, draw.Y + draw.Height));
            dc.DrawLine(penLine, new Point(draw.X + draw.Width, draw.Y), new Point(draw.X + draw.Width, draw.Y + draw.Height));
            dc.DrawLine(penLineBorder, draw.Location, new Point(draw.X, draw.Y + draw.Height));
            dc.DrawLine(penLineBorder, new Point(draw.X + draw.Width, draw.Y), new Point(draw.X + draw.Width, draw.Y + draw.Height));

            //bottom right
            draw = PadHitArea(new Point(rect.Location.X + rect.Width, rect.Location.Y + rect.Height));
            dc.DrawLine(penLine, new Point(draw.Location.X + draw.Width, draw.Location.Y), new Point(draw.Location.X + draw.Width, draw.Y + draw.Height));
            dc.DrawLine(penLine, new Point(draw.Location.X + draw.Width, draw.Y + draw.Height), new Point(draw.X, draw.Y + draw.Height));
            dc.DrawLine(penLineBorder, new Point(draw.Location.X + draw.Width, draw.Location.Y), new Point(draw.Location.X + draw.Width, draw.Y + draw.Height));
            dc.DrawLine(penLineBorder, new Point(draw.Location.X + draw.Width, draw.Y + draw.Height), new Point(draw.X, draw.Y + draw.Height));

            //bottom middle
            draw = PadHitArea(new Point(rect.Location.X + rect.Width / 2, rect.Location.Y + rect.Height));
            dc.DrawLine(penLine, draw.Location, new Point(draw.Location.X + draw.Width, draw.Y));
            dc.DrawLine(penLine, new Point(draw.Location.X, draw.Y + draw.Height), new Point(draw.Location.X + draw.Width, draw.Y + draw.Height));
            dc.DrawLine(penLineBorder, draw.Location, new Point(draw.Location.X + draw.Width, draw.Y));
            dc.DrawLine(penLineBorder, new Point(draw.Location.X, draw.Y + draw.Height), new Point(draw.Location.X + draw.Width, draw.Y + draw.Height));

            //bottom left
            draw = PadHitArea(new Point(rect.Location.X, rect.Location.Y + rect.Height));
            dc.DrawLine(penLine, draw.Location, new Point(draw.Location.X, draw.Y + draw.Height));
            dc.DrawLine(penLine, new Point(draw.Location.X, draw.Y + draw.Height), new Point(draw.Location.X + draw.Width, draw.Y + draw.Height));
            dc.DrawLine(penLineBorder, draw.Location, new Point(draw.Location.X, draw.Y + draw.Height));
            dc.DrawLine(penLineBorder, new Point(draw.Location.X, draw.Y + draw.Height), new Point(draw.Location.X + draw.Width, draw.Y + draw.Height));

            //middle left
            draw = PadHitArea(new Point(rect.Location.X, rect.Location.Y + rect.Height / 2));
            dc.DrawLine(penLine, draw.Location, new Point(draw.Location.X, draw.Y + draw.Height));
            dc.DrawLine(penLine, new Point(draw.Location.X + draw.Width, draw.Y), new Point(draw.Location.X + draw.Width, draw.Y + draw.Height));
            dc.DrawLine(penLineBorder, draw.Location, new Point(draw.Location.X, draw.Y + draw.Height));
            dc.DrawLine(penLineBorder, new Point(draw.Location.X + draw.Width, draw.Y), new Point(draw.Location.X + draw.Width, draw.Y + draw.Height));

        }
        /// <summary>
        /// Builds a square from pt-3 to pt+3 on each axis, the same 6-unit size as PadHitRect in
        /// ImageGeneration.
        /// </summary>
        private static Rect PadHitArea(Point pt) { return new Rect(pt.X - 3, pt.Y - 3, 6, 6); }
    }
}
