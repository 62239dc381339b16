/*
 * Sequential native layout for one target; the name and the points sit in separately allocated
 * unmanaged buffers referenced by pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace PelriBex.Navitir.ObjMatcher.Native.Model
{
    [StructLayout(LayoutKind.Sequential)]
    public struct NativeTargetInfo
    {
        public int TargetID;
        public IntPtr NamePtr;
        public int PointsCount;
        public IntPtr PointInfoListPtr;
        public float Area;
    }
}
