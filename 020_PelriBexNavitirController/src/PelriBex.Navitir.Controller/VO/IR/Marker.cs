/*
 * Models measurement markers placed on an image: the abstract Marker holds a name, an emissivity
 * and the measured results, while MarkerSpot and MarkerRectangle add a point or a rectangle and
 * report their kind through Type. MarkerEventArgs carries either a whole marker or just a name in
 * events.
 */
using System;
using System.Drawing;

namespace PelriBex.Navitir.Controller.VO.IR
{
    public class MarkerEventArgs : EventArgs
    {
        public MarkerEventArgs(Marker marker)
        {
            Name = marker.Name;
            Marker = marker;
        }
        /// <summary>
        /// Only the name is set, so Marker stays null and handlers must check it before use.
        /// </summary>
        public MarkerEventArgs(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public Marker Marker { get; private set; }
    }

    public abstract class Marker
    {
        public string Name { get; set; }
        public float Emissity { get; set; }
        public abstract MarkerType Type { get; }
        /// <summary>
        /// These result values are internal, so only code in this assembly can read or write them;
        /// they hold zero and empty points until set.
        /// </summary>
        internal float MaxInternal { get; set; }
        internal float MinInternal { get; set; }
        internal float AvgInternal { get; set; }
        internal Point HotSpotInternal { get; set; }
        internal Point ColdSpotInternal { get; set; }
        internal float MeasuredValueInternal { get; set; }
        public Marker(string name)
        {
            Name = name;
        }
    }

    public class MarkerSpot : Marker
    {
        public Point Point { get; set; }

        /// <summary>
        /// Emissity is not set by this constructor and stays 0.
        /// </summary>
        public MarkerSpot(string name, Point point)
            : base(name)
        {
            Point = point;
        }

        public override MarkerType Type
        {
            get
            {
                return MarkerType.Spot;
            }
        }
    }

    public class MarkerRectangle : Marker
    {
        public Rectangle Rectangle { get; set; }

        public MarkerRectangle(string name, Rectangle rectangle)
            : base(name)
        {
            Rectangle = rectangle;
        }
        /// <summary>
        /// Unlike the two-argument form, this constructor also sets Emissity.
        /// </summary>
        public MarkerRectangle(string name, float emissity, Rectangle rectangle)
            : base(name)
        {
            Emissity = emissity;
            Rectangle = rectangle;
        }

        public override MarkerType Type
        {
            get
            {
                return MarkerType.Rectangle;
            }
        }
    }
}
