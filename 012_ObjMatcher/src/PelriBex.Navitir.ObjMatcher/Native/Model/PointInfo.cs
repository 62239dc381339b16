/*
 * Integer X/Y pair copied to and from unmanaged point arrays.
 */
namespace PelriBex.Navitir.ObjMatcher.Native.Model
{
    public struct PointInfo
    {
        public int X;
        public int Y;
    }
}
