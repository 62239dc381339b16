/*
 * Declares the five native matcher entry points, all cdecl, loaded from one relative DLL path.
 * Also holds the sizes ObjMacherSDK uses for its unmanaged buffers.
 */
using System;
using System.Runtime.InteropServices;

namespace PelriBex.Navitir.ObjMatcher.Native
{
    /// <summary>
    /// CHARMAXSIZE and PATHMAXSIZE size the zeroed string buffers passed in, and POINTMAXSIZE sizes
    /// each point buffer GetTargetObject hands over. The bool parameter and the bool return use the
    /// default 4-byte Win32 BOOL marshaling.
    /// </summary>
    public class ObjMatchApi
    {
        //绝对路径长度
        public const int PATHMAXSIZE = 500;

        //字符长度
        public const int CHARMAXSIZE = 128;

        //POINT最大个数
        public const int POINTMAXSIZE = 4;

        public const String Dll_PATH = "Native\\DLL\\x86\\libIRMatcher.dll";

        private bool is64CPU = Environment.Is64BitProcess;

        /// <summary>
        ///     创建Image模板文件
        /// </summary>
        [DllImport(Dll_PATH, EntryPoint = "creatTemplateFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CreatImageTemplateFile(
            IntPtr imagePtr,
            IntPtr targetInfoPtr,
            int count,
            IntPtr pathString,
            bool templateType);

        /// <summary>
        ///     获取被匹配目标数量
        /// </summary>
        [DllImport(Dll_PATH, EntryPoint = "getMatchCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetMatchCount();

        /// <summary>
        ///     读取模板文件
        /// </summary>
        /// <param name="pathString">orb文件路径</param>
        [DllImport(Dll_PATH, EntryPoint = "readTemplateFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ReadTemplateFile(IntPtr pathString);

        /// <summary>
        ///     匹配的图片
        /// </summary>
        [DllImport(Dll_PATH, EntryPoint = "matchImage", CallingConvention = CallingConvention.Cdecl)]
        public static extern void MatchImage(IntPtr imagePtr);

        /// <summary>
        ///     获取目标点
        /// </summary>
        [DllImport(Dll_PATH, EntryPoint = "getTargetObject", CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetTargetObject(IntPtr targetInfoPtr);
    }
}
