/*
 * Holds a palette image with minimum and maximum values and a flag for a fixed scale.
 */
using System.Drawing;

namespace PelriBex.Navitir.Controller.VO.IR
{
    public class PaletteDataVO
    {
        public Image PaletteImage { get; set; }
        public bool FixedScale { get; set; }
        public float Max { get; set; }
        public float Min { get; set; }
    }
}
