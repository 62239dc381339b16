/*
 * Turns pointer input into edits of named markers on a thermal image, and also builds a resized
 * palette bitmap. InMarker hit-tests a press point against each rectangle marker's eight handles
 * and body, then seeds the shared MarkerTracker with the grabbed marker, its handle and the press
 * position. SetTracker(true) must follow, because MoveMarker does nothing while tracking is off.
 * Each MoveMarker call then goes through TrackSymbol, which moves or resizes the grabbed marker in
 * place. ComputeDelta keeps the rectangle inside the image, and the boundary checks hold it still
 * until the pointer passes the grabbed point again. ResetTracker returns the tracker to idle.
 */
using PelriBex.Navitir.Controller;
using PelriBex.Navitir.Controller.VO.IR;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Input;

namespace PelriBex.NaviTiR.Controls.IR.Model
{
    public class ImageGeneration
    {
        /// <summary>
        /// Holds the drag state for this instance: InMarker writes it, TrackSymbol and the delta
        /// helpers read and advance it, and ResetTracker clears it.
        /// </summary>
        MarkerTracker tracker = new MarkerTracker();
        public float ScaleX;
        /// <summary>
        /// Returns a new width × height bitmap. The palette is drawn stretched to twice the target
        /// width and to the full height, so the bitmap keeps the left half of the stretched
        /// palette; the passed palette image is not disposed here.
        /// </summary>
        public Image BuildPaletteImage(Image paletteImage, int width, int height)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // Nearest-neighbour sampling keeps each palette colour as a hard band instead of
                // blending neighbouring colours while stretching.
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;

                g.DrawImage(paletteImage, 0, 0, bitmap.Width * 2, bitmap.Height);
            }
            return bitmap;

        }

        /// <summary>
        /// Returns the first marker whose name matches the hit one, or null when no handle or body
        /// is hit. The cursor out parameter receives the resize or move cursor for the hit part, or
        /// the arrow on a miss. The WPF point is truncated to whole pixels, so (12.8, 40.3) becomes
        /// (12, 40).
        /// </summary>
        public Marker InMarker(System.Windows.Point pointParam, List<Marker> markers, out Cursor cursor)
        {
            System.Drawing.Point point = new System.Drawing.Point((int)pointParam.X, (int)pointParam.Y);

            string name = string.Empty;
            MarkerType markerType = default(MarkerType);
            TrackerHitType hitType = TrackerHitType.hitNothing;
            cursor = Cursors.Arrow;
            var result = HitTest(markers, point, out name, out markerType, out hitType, out cursor);
            if (result)
            {
                // The tracker is filled only on a hit, so a miss leaves the previous drag state
                // untouched.
                tracker.Name = name;
                tracker.MarkerType = markerType;
                tracker.HitType = hitType;
                // PrevPos and HitPos both start at the press point. Deltas are measured from
                // PrevPos, and HitPos is the anchor that the boundary checks compare against.
                tracker.PrevPos = point;
                tracker.HitPos = point;

                // Markers are matched by name, so with duplicate names the first in list order is
                // returned.
                return markers.Find(
                    delegate (Marker p)
                    {
                        return p.Name == name;
                    }
                    );
            }
            return null;
        }
        /// <summary>
        /// Turns tracking on or off. InMarker never sets it, so after a hit the caller decides
        /// whether a drag starts.
        /// </summary>
        public void SetTracker(bool value)
        {
            tracker.IsTracking = value;
        }
        /// <summary>
        /// Returns the moved or resized marker, or null in three cases: tracking is off, the
        /// pointer has not moved since the last update, or the tracked marker type is not
        /// Rectangle. Point and size are truncated to integers before use.
        /// </summary>
        public Marker MoveMarker(System.Windows.Point pointParam, List<Marker> markers, System.Windows.Size sizeParam)
        {

            if (tracker.IsTracking)
            {
                System.Drawing.Point point = new System.Drawing.Point((int)pointParam.X, (int)pointParam.Y);
                System.Drawing.Size thermalSize = new System.Drawing.Size((int)sizeParam.Width, (int)sizeParam.Height);

                var marker = TrackSymbol(point, markers, thermalSize);
                if (marker != null)
                {
                    return marker;
                }
            }
            return null;
        }
        public void ResetTracker()
        {
            tracker.Reset();
        }
        /// <summary>
        /// Scans markers in list order and, for each one, tests the eight handle squares (corners
        /// and edge midpoints) before the body. The first marker with any hit wins, and a point
        /// near a corner counts as that handle even when it is inside the body. Every marker is
        /// read as a rectangle. On success the method reports the marker name, Rectangle type,
        /// handle and matching cursor; on no hit all outputs get their idle values.
        /// </summary>
        private bool HitTest(List<Marker> markers, Point point, out string name, out MarkerType markerType, out TrackerHitType hitType, out Cursor Cursor)
        {
            foreach (var marker in markers)
            {
                Rectangle rect = (marker as MarkerRectangle).Rectangle;

                // Handle example: a top-left corner at (10, 10) gives the square X 7..12, Y 7..12,
                // since PadHitRect spans 6 pixels and IsInsideRect excludes the far edge.
                if (IsInsideRect(PadHitRect(rect.Location), point))
                {
                    Cursor = System.Windows.Input.Cursors.SizeNWSE;
                    name = marker.Name;
                    markerType = MarkerType.Rectangle;
                    hitType = TrackerHitType.hitTopLeft;
                    return true;
                }
                // Midpoints use integer division, so a width of 15 puts the top handle at X + 7.
                if (IsInsideRect(PadHitRect(new System.Drawing.Point(rect.X + rect.Width / 2, rect.Y)), point))
                {
                    Cursor = System.Windows.Input.Cursors.SizeNS;
                    name = marker.Name;
                    markerType = MarkerType.Rectangle;
                    hitType = TrackerHitType.hitTop;
                    return true;

                }
                if (IsInsideRect(PadHitRect(new System.Drawing.Point(rect.X + rect.Width, rect.Y)), point))
                {
                    Cursor = System.Windows.Input.Cursors.SizeNESW;
                    name = marker.Name;
                    markerType = MarkerType.Rectangle;
                    hitType = TrackerHitType.hitTopRight;
                    return true;
                }
                if (IsInsideRect(PadHitRect(new System.Drawing.Point(rect.X + rect.Width, rect.Y + rect.Height / 2)), point))
                {
                    Cursor = System.Windows.Input.Cursors.SizeWE;
                    name = marker.Name;
                    markerType = MarkerType.Rectangle;
                    hitType = TrackerHitType.hitRight;
                    return true;
                }
                if (IsInsideRect(PadHitRect(new System.Drawing.Point(rect.X + rect.Width, rect.Y + rect.Height)), point))
                {
                    Cursor = System.Windows.Input.Cursors.SizeNWSE;
                    name = marker.Name;
                    markerType = MarkerType.Rectangle;
                    hitType = TrackerHitType.hitBottomRight;
                    return true;
                }
                if (IsInsideRect(PadHitRect(new System.Drawing.Point(rect.X + rect.Width / 2, rect.Y + rect.Height)), point))
                {
                    Cursor = System.Windows.Input.Cursors.SizeNS;
                    name = marker.Name;
                    markerType = MarkerType.Rectangle;
                    hitType = TrackerHitType.hitBottom;
                    return true;
                }
                if (IsInsideRect(PadHitRect(new System.Drawing.Point(rect.X, rect.Y + rect.Height)), point))
                {
                    Cursor = System.Windows.Input.Cursors.SizeNESW;
                    name = marker.Name;
                    markerType = MarkerType.Rectangle;
                    hitType = TrackerHitType.hitBottomLeft;
                    return true;

                }
                if (IsInsideRect(PadHitRect(new System.Drawing.Point(rect.X, rect.Y + rect.Height / 2)), point))
                {
                    Cursor = System.Windows.Input.Cursors.SizeWE;
                    name = marker.Name;
                    markerType = MarkerType.Rectangle;
                    hitType = TrackerHitType.hitLeft;
                    return true;
                }
                // The body test covers X..X+Width-1 and Y..Y+Height-1, and it is reached only when
                // no handle of this marker matched.
                if (IsInsideRect(new System.Drawing.Rectangle(rect.Location, new Size(rect.Width, rect.Height)), point))
                {
                    Cursor = System.Windows.Input.Cursors.SizeAll;
                    name = marker.Name;
                    markerType = MarkerType.Rectangle;
                    hitType = TrackerHitType.hitMiddle;
                    return true;
                }

            }
            Cursor = System.Windows.Input.Cursors.Arrow;
            name = string.Empty;
            markerType = default(MarkerType);
            hitType = TrackerHitType.hitNothing;
            return false;
        }

        /// <summary>
        /// Builds a 6×6 square starting 3 pixels up and left of the point, so under IsInsideRect it
        /// covers pt-3 through pt+2 on each axis.
        /// </summary>
        private static Rectangle PadHitRect(System.Drawing.Point pt) { return new Rectangle(pt.X - 3, pt.Y - 3, 6, 6); }
        /// <summary>
        /// Half-open test: the left and top edges count as inside, the right and bottom edges do
        /// not.
        /// </summary>
        private static bool IsInsideRect(System.Drawing.Rectangle rect, System.Drawing.Point pt)
        {
            bool result = false;
            if (pt.X >= rect.X && pt.X < (rect.X + rect.Width) &&
                pt.Y >= rect.Y && pt.Y < (rect.Y + rect.Height))
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Does nothing and returns null when the point equals PrevPos. The bounds rectangle is one
        /// pixel smaller than the image on each axis and IsInsideRect is half-open, so only points
        /// from 0 to size-2 count as inside; a point on the last row or column goes through
        /// clipping instead.
        /// </summary>
        private Marker TrackSymbol(System.Drawing.Point point, List<Marker> markers, System.Drawing.Size thermalSize)
        {
            if (tracker.PrevPos.X != point.X || tracker.PrevPos.Y != point.Y)
            {
                System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(0, 0, thermalSize.Width - 1, thermalSize.Height - 1);
                // A spot marker is moved straight to the pointer and clamped into the image by
                // ClipPoint when the pointer is outside. It is changed in place, and null is
                // returned after PrevPos is updated.
                if (tracker.MarkerType == MarkerType.Spot)
                {
                    var marker = markers.Find(delegate (Marker p)
                    {
                        return p.Name == tracker.Name;
                    }) as MarkerSpot;
                    if (IsInsideRect(rectangle, point))
                    {
                        marker.Point = point;
                    }
                    else
                    {
                        System.Drawing.Point ptClipped = ClipPoint(point, thermalSize);
                        marker.Point = ptClipped;
                    }


                }
                else if (tracker.MarkerType == MarkerType.Rectangle)
                {
                    var markerRect = markers.Find(delegate (Marker p)
                    {
                        return p.Name == tracker.Name;
                    }) as MarkerRectangle;



                    // Rectangle is a struct, so drawRect is a copy; all edits go to it and are
                    // written back to the marker at the end.
                    System.Drawing.Rectangle drawRect = markerRect.Rectangle;
                    // compute change since last update
                    System.Drawing.Point ptDelta = ComputeDelta(drawRect.Location,
                        new System.Drawing.Point(drawRect.X + drawRect.Width, drawRect.Y + drawRect.Height),
                        point, thermalSize);
                    // A move keeps the size. ComputeDelta has already clamped the offset, so the
                    // whole rectangle stays within the image.
                    if (tracker.HitType == TrackerHitType.hitMiddle)
                    {
                        // bump the location of the rectangle
                        drawRect.Location = new System.Drawing.Point(
                            drawRect.X + ptDelta.X, drawRect.Y + ptDelta.Y);
                    }
                    else
                    {
                        // we resize rather than just move the rectangle

                        if (tracker.HitType == TrackerHitType.hitTopLeft)
                        {
                            // Dragging the top-left corner moves the origin by the delta and
                            // shrinks the size by the same amount, keeping the bottom-right corner
                            // fixed: X 10, Width 40 and delta X 5 give X 15, Width 35.
                            drawRect.Location = new Point(
                                    drawRect.X + ptDelta.X, drawRect.Y + ptDelta.Y);
                            drawRect.Width -= ptDelta.X;
                            drawRect.Height -= ptDelta.Y;
                            // When the drag crosses the opposite edge, the size goes negative. It
                            // is made positive and the handle becomes its mirror, so later deltas
                            // are applied to the side now being dragged.
                            if (drawRect.Width < 0 && drawRect.Height < 0)
                            {
                                drawRect.Width = Math.Abs(drawRect.Width);
                                drawRect.Height = Math.Abs(drawRect.Height);
                                tracker.HitType = TrackerHitType.hitBottomRight;
                            }
                            else if (drawRect.Width < 0)
                            {
                                drawRect.Width = Math.Abs(drawRect.Width);
                                tracker.HitType = TrackerHitType.hitTopRight;
                            }
                            else if (drawRect.Height < 0)
                            {
                                drawRect.Height = Math.Abs(drawRect.Height);
                                tracker.HitType = TrackerHitType.hitBottomLeft;
                            }
                        }
                        else if (tracker.HitType == TrackerHitType.hitTop)
                        {
                            // For the top edge only Y and Height change, in opposite directions,
                            // so the bottom edge stays put.
                            drawRect.Location = new System.Drawing.Point(drawRect.X, drawRect.Y + ptDelta.Y);
                            drawRect.Height -= ptDelta.Y;
                            if (drawRect.Height < 0)
                            {
                                drawRect.Height = Math.Abs(drawRect.Height);
                                tracker.HitType = TrackerHitType.hitBottom;
                            }
                        }
                        else if (tracker.HitType == TrackerHitType.hitTopRight)
                        {
                            drawRect.Location = new Point(
                                  drawRect.X, drawRect.Y + ptDelta.Y);
                            // Top-right keeps X, grows Width with the delta, and moves the top
                            // edge the same way the top handle does.
                            drawRect.Width += ptDelta.X;
                            drawRect.Height -= ptDelta.Y;
                            if (drawRect.Width < 0 && drawRect.Height < 0)
                            {
                                drawRect.Width = Math.Abs(drawRect.Width);
                                drawRect.Height = Math.Abs(drawRect.Height);
                                tracker.HitType = TrackerHitType.hitBottomLeft;
                            }
                            else if (drawRect.Width < 0)
                            {
                                drawRect.Width = Math.Abs(drawRect.Width);
                                tracker.HitType = TrackerHitType.hitTopLeft;
                            }
                            else if (drawRect.Height < 0)
                            {
                                drawRect.Height = Math.Abs(drawRect.Height);
                                tracker.HitType = TrackerHitType.hitBottomRight;
                            }
                        }
                        else if (tracker.HitType == TrackerHitType.hitRight)
                        {
                            // The right, bottom-right and bottom handles only grow or shrink the
                            // size; the origin stays fixed.
                            drawRect.Width += ptDelta.X;
                            if (drawRect.Width < 0)
                            {
                                drawRect.Width = Math.Abs(drawRect.Width);
                                tracker.HitType = TrackerHitType.hitLeft;
                            }
                        }
                        else if (tracker.HitType == TrackerHitType.hitBottomRight)
                        {
                            drawRect.Width += ptDelta.X;
                            drawRect.Height += ptDelta.Y;
                            if (drawRect.Width < 0 && drawRect.Height < 0)
                            {
                                drawRect.Width = Math.Abs(drawRect.Width);
                                drawRect.Height = Math.Abs(drawRect.Height);
                                tracker.HitType = TrackerHitType.hitTopLeft;
                            }
                            else if (drawRect.Width < 0)
                            {
                                drawRect.Width = Math.Abs(drawRect.Width);
                                tracker.HitType = TrackerHitType.hitBottomLeft;
                            }
                            else if (drawRect.Height < 0)
                            {
                                drawRect.Height = Math.Abs(drawRect.Height);
                                tracker.HitType = TrackerHitType.hitTopRight;
                            }
                        }
                        else if (tracker.HitType == TrackerHitType.hitBottom)
                        {
                            drawRect.Height += ptDelta.Y;
                            if (drawRect.Height < 0)
                            {
                                drawRect.Height = Math.Abs(drawRect.Height);
                                tracker.HitType = TrackerHitType.hitTop;
                            }

                        }
                        else if (tracker.HitType == TrackerHitType.hitBottomLeft)
                        {
                            // Bottom-left mirrors top-right: X moves with the delta and Width
                            // shrinks by it, while Height grows with it.
                            drawRect.Location = new Point(
                               drawRect.X + ptDelta.X, drawRect.Y);
                            drawRect.Width -= ptDelta.X;
                            drawRect.Height += ptDelta.Y;
                            if (drawRect.Width < 0 && drawRect.Height < 0)
                            {
                                drawRect.Width = Math.Abs(drawRect.Width);
                                drawRect.Height = Math.Abs(drawRect.Height);
                                tracker.HitType = TrackerHitType.hitTopRight;
                            }
                            else if (drawRect.Width < 0)
                            {
                                drawRect.Width = Math.Abs(drawRect.Width);
                                tracker.HitType = TrackerHitType.hitBottomRight;
                            }
                            else if (drawRect.Height < 0)
                            {
                                drawRect.Height = Math.Abs(drawRect.Height);
                                tracker.HitType = TrackerHitType.hitTopLeft;
                            }
                        }
                        else if (tracker.HitType == TrackerHitType.hitLeft)
                        {
                            // For the left edge, X moves with the delta and Width shrinks by it,
                            // keeping the right edge fixed; a width below zero flips the handle to
                            // hitRight.
                            drawRect.Location = new Point(
                                 drawRect.X + ptDelta.X, drawRect.Y);
                            drawRect.Width -= ptDelta.X;
                            if (drawRect.Width < 0)
                            {
                                drawRect.Width = Math.Abs(drawRect.Width);
                                tracker.HitType = TrackerHitType.hitRight;
                            }
                        }



                    }
                    // HitPos advances by the delta actually applied, not by the pointer move, so
                    // it stays on the grabbed point of the shape; when clamping holds the shape
                    // still, the pointer drifts away from HitPos. Example: HitPos (20, 20) with an
                    // applied delta of (-5, 2) gives (15, 22).
                    tracker.HitPos = AddPoints(tracker.HitPos, ptDelta);
                    markerRect.Rectangle = drawRect;
                    // PrevPos takes the raw pointer position even when the delta was clamped or
                    // zeroed, so the next delta is measured from where the pointer actually was.
                    tracker.PrevPos = point;
                    return markerRect;
                }
                tracker.PrevPos = point;
            }
            return null;
        }

        /// <summary>
        /// Clamps each coordinate into 0..size-1: with a 160×120 image, (-4, 130) becomes (0, 119).
        /// </summary>
        private System.Drawing.Point ClipPoint(System.Drawing.Point pos, System.Drawing.Size irSize)
        {
            System.Drawing.Size size = irSize;
            return new System.Drawing.Point(
                  Math.Min(Math.Max(pos.X, 0), (size.Width - 1)),
                  Math.Min(Math.Max(pos.Y, 0), (size.Height - 1)));
        }
        private static System.Drawing.Point AddPoints(System.Drawing.Point pt1, System.Drawing.Point pt2)
        { return new System.Drawing.Point(pt1.X + pt2.X, pt1.Y + pt2.Y); }
        /// <summary>
        /// Returns how far to shift the rectangle's corners for this pointer update, keeping
        /// upperLeft at or above (0, 0) and lowerRight at or below (width-1, height-1). Here
        /// lowerRight is X+Width, Y+Height, as passed by TrackSymbol. The result is used for both
        /// moving and resizing.
        /// </summary>
        private System.Drawing.Point ComputeDelta(System.Drawing.Point upperLeft, System.Drawing.Point lowerRight, System.Drawing.Point pos, System.Drawing.Size thermalSize)
        {
            System.Drawing.Point ptDelta = new System.Drawing.Point();
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, thermalSize.Width - 1, thermalSize.Height - 1);
            // The computation for ptDelta depends on where
            // the new point is and what the original point was

            if (IsInsideRect(rect, pos))
            {
                // With the pointer inside the image, the delta is the raw pointer move, cut back
                // on each axis where shifting both corners by it would leave the bounds. Example
                // with a 160×120 image: upperLeft (5, 10), lowerRight (45, 40), PrevPos (20, 20)
                // and pos (10, 22) give (-10, 2). That would put upperLeft at X -5, so X is cut to
                // 0 - 5 = -5, giving (-5, 2) before the boundary checks below.
                ptDelta = SubPoints(pos, tracker.PrevPos);
                if (!IsInsideRect(rect, AddPoints(upperLeft, ptDelta)) ||
                    !IsInsideRect(rect, AddPoints(lowerRight, ptDelta)))
                {
                    System.Drawing.Point ptClipLL = new System.Drawing.Point(0, 0);
                    System.Drawing.Point ptClipUR = new System.Drawing.Point(
                   thermalSize.Width - 1, thermalSize.Height - 1);
                    if (ptClipLL.X > upperLeft.X + ptDelta.X)
                    {
                        ptDelta.X = ptClipLL.X - upperLeft.X;
                    }
                    if (ptClipLL.Y > upperLeft.Y + ptDelta.Y)
                    {
                        ptDelta.Y = ptClipLL.Y - upperLeft.Y;
                    }
                    if (ptClipUR.X < lowerRight.X + ptDelta.X)
                    {
                        ptDelta.X = ptClipUR.X - lowerRight.X;
                    }
                    if (ptClipUR.Y < lowerRight.Y + ptDelta.Y)
                    {
                        ptDelta.Y = ptClipUR.Y - lowerRight.Y;
                    }
                }
            }
            else
            {
                // With the pointer outside the image, eight regions are handled. In the four
                // corner regions the rectangle snaps into that corner of the image. In the four
                // side bands, the axis along the band follows the pointer move (clamped), and the
                // other axis snaps the rectangle against that side. An outside pointer lying
                // exactly on 0 or size-1 on either axis matches no branch and leaves the delta at
                // zero.
                System.Drawing.Point ptClipLL = new System.Drawing.Point(0, 0);
                System.Drawing.Point ptClipUR = new System.Drawing.Point(
                thermalSize.Width - 1, thermalSize.Height - 1);

                if (pos.X < ptClipLL.X && pos.Y < ptClipLL.Y)
                {
                    // Above and left of the image, the delta moves upperLeft exactly to (0, 0).
                    ptDelta = SubPoints(ptClipLL, upperLeft);
                }
                else if (pos.X > ptClipLL.X && pos.X < ptClipUR.X && pos.Y < ptClipLL.Y)
                {
                    // Above the image and between its sides, X follows the pointer (clamped so
                    // neither corner leaves the sides) and Y brings the top to row 0.
                    ptDelta = SubPoints(pos, tracker.PrevPos);
                    if (upperLeft.X + ptDelta.X < ptClipLL.X)
                    {
                        ptDelta.X = ptClipLL.X - upperLeft.X;
                    }
                    if (lowerRight.X + ptDelta.X > ptClipUR.X)
                    {
                        ptDelta.X = ptClipUR.X - lowerRight.X;
                    }
                    ptDelta.Y = ptClipLL.Y - upperLeft.Y;
                }
                else if (pos.X > ptClipUR.X && pos.Y < ptClipLL.Y)
                {
                    ptDelta.X = ptClipUR.X - lowerRight.X;
                    ptDelta.Y = ptClipLL.Y - upperLeft.Y;
                }
                else if (pos.X > ptClipUR.X && pos.Y > ptClipLL.Y && pos.Y < ptClipUR.Y)
                {
                    ptDelta = SubPoints(pos, tracker.PrevPos);
                    if (upperLeft.Y + ptDelta.Y < ptClipLL.Y)
                    {
                        ptDelta.Y = ptClipLL.Y - upperLeft.Y;
                    }
                    if (lowerRight.Y + ptDelta.Y > ptClipUR.Y)
                    {
                        ptDelta.Y = ptClipUR.Y - lowerRight.Y;
                    }
                    ptDelta.X = ptClipUR.X - lowerRight.X;
                }
                else if (pos.X > ptClipUR.X && pos.Y > ptClipUR.Y)
                {
                    // Below and right of the image, lowerRight is moved exactly to (width-1,
                    // height-1).
                    ptDelta = SubPoints(ptClipUR, lowerRight);
                }
                else if (pos.X > ptClipLL.X
                && pos.X < ptClipUR.X
                && pos.Y > ptClipUR.Y)
                {
                    ptDelta = SubPoints(pos, tracker.PrevPos);
                    if (upperLeft.X + ptDelta.X < ptClipLL.X)
                    {
                        ptDelta.X = ptClipLL.X - upperLeft.X;
                    }
                    if (lowerRight.X + ptDelta.X > ptClipUR.X)
                    {
                        ptDelta.X = ptClipUR.X - lowerRight.X;
                    }
                    ptDelta.Y = ptClipUR.Y - lowerRight.Y;
                }
                else if (pos.X < ptClipLL.X && pos.Y > ptClipUR.Y)
                {
                    ptDelta.X = ptClipLL.X - upperLeft.X;
                    ptDelta.Y = ptClipUR.Y - lowerRight.Y;
                }
                else if (pos.X < ptClipLL.X && pos.Y > ptClipLL.Y && pos.Y < ptClipUR.Y)
                {
                    ptDelta = SubPoints(pos, tracker.PrevPos);
                    if (upperLeft.Y + ptDelta.Y < ptClipLL.Y)
                    {
                        ptDelta.Y = ptClipLL.Y - upperLeft.Y;
                    }
                    if (lowerRight.Y + ptDelta.Y > ptClipUR.Y)
                    {
                        ptDelta.Y = ptClipUR.Y - lowerRight.Y;
                    }
                    ptDelta.X = ptClipLL.X - upperLeft.X;
                }
            }
            // The boundary checks run for every region and may zero either axis after all
            // clamping.
            if (!IsPassingMoveBoundaryX(pos))
            {
                ptDelta.X = 0;
            }
            if (!IsPassingMoveBoundaryY(pos))
            {
                ptDelta.Y = 0;
            }
            return ptDelta;
        }

        private static System.Drawing.Point SubPoints(System.Drawing.Point pt1, System.Drawing.Point pt2)
        {
            return new System.Drawing.Point(pt1.X - pt2.X, pt1.Y - pt2.Y);
        }
        /// <summary>
        /// Returns true when the pointer moves right and is right of HitPos, or moves left or not
        /// at all and is left of HitPos; otherwise ComputeDelta zeroes X. As a result, once the
        /// shape has been held at an edge it does not move back until the pointer returns past the
        /// grabbed point. Example: HitPos.X 30, PrevPos.X 50 and pos.X 40 is a leftward move still
        /// right of 30, so X stays still.
        /// </summary>
        bool IsPassingMoveBoundaryX(System.Drawing.Point pos)
        {
            if (pos.X > tracker.PrevPos.X)
            {
                if (pos.X > tracker.HitPos.X)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (pos.X < tracker.HitPos.X)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }


        }
        /// <summary>
        /// Vertical counterpart of IsPassingMoveBoundaryX: moving up needs the pointer above
        /// HitPos, while moving down or not at all needs it below. A Y equal to HitPos.Y gives
        /// false.
        /// </summary>
        bool IsPassingMoveBoundaryY(System.Drawing.Point pos)
        {
            if (pos.Y < tracker.PrevPos.Y)
            {
                if (pos.Y < tracker.HitPos.Y)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (pos.Y > tracker.HitPos.Y)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }


        }
    }
}
