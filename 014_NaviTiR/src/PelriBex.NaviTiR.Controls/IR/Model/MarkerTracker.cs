/*
 * Holds the drag state shared between hit testing and tracking: which marker was grabbed, by which
 * handle, whether a drag is active, and the last and anchor pointer positions. Reset, which the
 * constructor also runs, clears it to idle with both positions at the origin.
 */
using PelriBex.Navitir.Controller.VO.IR;
using System.Drawing;

namespace PelriBex.NaviTiR.Controls.IR.Model
{
    public class MarkerTracker
    {
        public MarkerTracker()
        {
            Reset();
        }
        public void Reset()
        {
            IsTracking = false;
            Name = string.Empty;
            MarkerType = default(MarkerType);
            HitType = TrackerHitType.hitNothing;
            PrevPos = new Point(0, 0);
            HitPos = new Point(0, 0);
        }
        public bool IsTracking { get; set; }
        public string Name { get; set; }
        public MarkerType MarkerType { get; set; }

        public TrackerHitType HitType { get; set; }

        public Point PrevPos { get; set; }

        public Point HitPos { get; set; }
    }
}
