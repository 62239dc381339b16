/*
 * Marker shapes with explicit codes. No shape uses 0x02, so Rectangle is 3 and the later shapes
 * run from 4 to 6. MarkerEventHandler is the delegate signature for marker events.
 */
using PelriBex.Navitir.Controller.Types;
using System.Drawing;
using System.Drawing.Imaging;

namespace PelriBex.Navitir.Controller.VO.IR
{
    public enum MarkerType
    {
        None = 0x00,
        Spot = 0x01,
        Rectangle = 0x03,
        Ellipse = 0x04,
        Polygon = 0x05,
        Polyline = 0x06
    }
 
    public delegate void MarkerEventHandler(object sender, MarkerEventArgs e);
}
