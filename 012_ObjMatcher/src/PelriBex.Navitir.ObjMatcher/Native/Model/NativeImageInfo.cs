/*
 * Sequential native layout describing an encoded image buffer, its byte length, and its pixel
 * width and height.
 */
using System;
using System.Runtime.InteropServices;
namespace PelriBex.Navitir.ObjMatcher.Native.Model
{
    [StructLayout(LayoutKind.Sequential)]
    public struct NativeImageInfo
    {
        public IntPtr BufferPtr;
        public int Length;
        public int Width;
        public int Height;
    }
}
