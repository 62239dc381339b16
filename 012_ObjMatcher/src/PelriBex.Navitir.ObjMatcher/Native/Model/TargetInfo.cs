/*
 * Managed target form used by ObjMacherSDK, with name and points inline.
 */
namespace PelriBex.Navitir.ObjMatcher.Native.Model
{
    public struct TargetInfo
    {
        public int TargetID;
        public string TargetName;
        public float Area;
        public PointInfo[] Points;
    }
}
