/*
 * Describes one marked target: an ID, a name, an area and its outline points.
 */
using System.Collections.Generic;
using System.Drawing;

namespace PelriBex.Navitir.ObjMatcher.Model
{
    public class TargetModel
    {
        public int ID;
        public string Name;
        public float Area;
        public List<Point> Points;
    }
}
